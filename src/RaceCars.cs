/*
 * Pairs each bot or player car's transform and controller with its lap count.
 */
using UnityEngine;

struct botCar
{
	public int lap;
	public Transform tform;
	public CarAI ai;
}

struct playerCar
{
	public int lap;
	public Transform tform;
	public CarPlayer cp;
}
