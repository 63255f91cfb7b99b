/*
 * Runs the garage screen with Unity's immediate-mode GUI: a car preview, a play button and an
 * upgrade shop. OnGUI dispatches on state: Hidden shows the play button, SelectUp adds car arrows
 * and upgrade icons, and UpdateUp adds a purchase panel for the chosen upgrade. The garage button
 * switches from Hidden to SelectUp and from either upgrade state back to Hidden. Start loads money
 * and upgrade levels from PlayerPrefsPlus, and each purchase writes them back. The chosen car
 * prefab is published through the static SelectedCar.
 */
using UnityEngine;

public class Garage : MonoBehaviour {
	protected GarageState state;										//Состояние в котором находится гараж
	/// <summary>
	/// Level of each upgrade, indexed like upgradesButtonsTextures and upgradesNames; a purchase
	/// only raises a level while it is below 10.
	/// </summary>
	private int[] upgradesValues;										//Массив, отражающий характеристики улучшений для машины
	
	public static int money;											//Количество денег у игрока
	
	//Информация о машине
	public static GameObject SelectedCar;								//Выбранная машина
	public GameObject[] Cars;											//Список доступных машин
	
	private GameObject curCar;											//Отоюражаемая машина
	private int curCarNum;												//Номер отображаемой машины
	public Transform carPosition;										//Позиция отображаемой машины
	
	//Общая текстура гаража
	public Texture2D garageButtonTexture;								//Текстура кнопки гаража
	public Texture2D updateBackgroundTexture;							//Текстура обновления UP
	public Texture2D updateFillTexture;
	public Texture2D updateBuyTexture;
	public Texture2D playButtonTexture;
	public Texture2D moveNextTexture;
	public Texture2D movePreviousTexture;
	
	//Компоненты UP
	public Texture2D[] upgradesButtonsTextures;							//Список текстур кнопок UP
	/// <summary>
	/// Used as the PlayerPrefsPlus keys and as the panel title, so it needs at least as many
	/// entries as upgradesButtonsTextures.
	/// </summary>
	public string[] upgradesNames;										//Список имен UP для сохранения
	
	//Прямоугольники UPов
	private Rect[] upgradesButtonsRects;								//Список перямоугольников для нажатия кнопок UP
	
	private Rect garageButtonRect;										//Кнопка гаража
	private Rect updateTitleRect;										//Title обновления UP
	private Rect updateGroupRect;										//Группа обновления
	private Rect updateBackgroundRect;									//Background имя UP
	private Rect updatePriceRect;										//Цена UP
	private Rect updateBuyRect;											//Кнопка купить UP
	
	private Rect moneyRect;												//Количилво денег игрока
	
	private Rect playButtonRect;
	
	private Rect moveNextRect;
	private Rect movePreviousRect;
	
	//Унифицированные размеры кнопок UP
	private float buttonSizeX;											//Размер кнопки UP по x
	private float buttonSizeY;											//Размер кнопки UP по y
	
	//Стили
	public GUIStyle textStyle;											//Стиль строки выбора типа игры
	private GUIStyle titleTextStyle;									//Стиль заголовка
	private GUIStyle buttonStyle;										//Стиль кнопки
	/// <summary>
	/// Index of the upgrade shown in the purchase panel; set when its icon is clicked.
	/// </summary>
	private int selectedUp;

	/// <summary>
	/// Order matters: the button sizes must be set before InitRects uses them, and upgradesValues
	/// must be sized before LoadPrefs fills it.
	/// </summary>
	void Start () {
		upgradesValues = new int[upgradesButtonsTextures.Length];
		buttonSizeX = Interface.defaultButtonSizeX;
		buttonSizeY = Interface.defaultButtonSizeY;
		
		buttonStyle = new GUIStyle();
		titleTextStyle = new GUIStyle(textStyle);
		titleTextStyle.alignment = TextAnchor.MiddleCenter;
		
		InitRects();
		state = GarageState.Hidden;
		
		LoadPrefs();
		InstantiateCar();
	}
	
	void LoadPrefs() {
		money = PlayerPrefsPlus.GetInt("money", 0);
		
		for(int i = 0; i < upgradesValues.Length; i++) {
			upgradesValues[i] = PlayerPrefsPlus.GetInt(upgradesNames[i], 0);
		}
	}
	
	void SavePrefs() {
		PlayerPrefsPlus.SetInt("money", money);
		
		for(int i = 0; i < upgradesValues.Length; i++) {
			PlayerPrefsPlus.SetInt(upgradesNames[i], upgradesValues[i]);
		}
	}
	
	void InitRects() {
		int width = Screen.width;
		int height = Screen.height;
		
		movePreviousRect = new Rect(buttonSizeX / 2, height * 0.4f, buttonSizeX, buttonSizeY);
		moveNextRect = new Rect(width - buttonSizeX * 1.5f, height * 0.4f, buttonSizeX, buttonSizeY);
		
		garageButtonRect = new Rect(width - buttonSizeX / 2 - buttonSizeX * 2, buttonSizeY / 8, buttonSizeX, buttonSizeY);
		
		// The background, price and buy rects below are offsets inside this group, because
		// UpdateUp draws them between BeginGroup and EndGroup.
		updateGroupRect = new Rect(width * 0.2f, height * 0.2f, width * 0.6f, height * 0.45f);
		updateBackgroundRect = new Rect(updateGroupRect.width * 0.025f, updateGroupRect.height * 0.05f, updateGroupRect.width * 0.95f, updateGroupRect.height * 0.4f);
		updatePriceRect = new Rect(updateGroupRect.width * 0.025f, updateGroupRect.height * 0.6f, updateGroupRect.width * 0.5f, updateGroupRect.height * 0.3f);
		updateBuyRect = new Rect(updateGroupRect.width - updateGroupRect.width * 0.025f - buttonSizeX * 1.5f, updateGroupRect.height * 0.525f, buttonSizeX * 1.5f, buttonSizeY * 1.5f);
		
		updateTitleRect = new Rect(width * 0.2f, height * 0.05f, width * 0.6f, height * 0.1f);
		moneyRect = new Rect(buttonSizeX / 8, buttonSizeY / 8, width * 0.5f, height * 0.1f);
		
		playButtonRect = new Rect(width * 0.3f, height * 0.67f, width * 0.4f, height * 0.15f);
		
		// Leaves equal gaps between the icons and at both screen edges, e.g. width 800, four icons
		// of 60: (800 - 240) / 5 = 112, giving x = 112, 284, 456, 628 and a right gap of 800 - 688
		// = 112.
		float step = (width - upgradesButtonsTextures.Length * buttonSizeX) / (upgradesButtonsTextures.Length + 1);
		
		upgradesButtonsRects = new Rect[upgradesButtonsTextures.Length];
		
		for(int i = 0; i < upgradesButtonsTextures.Length; i++) {
			upgradesButtonsRects[i] = new Rect(step * (i + 1) + i * buttonSizeX, height * 0.8f - buttonSizeY, buttonSizeX, buttonSizeY);
		}
	}
	
	void OnGUI() {
		switch(state) {
			case GarageState.Hidden:
				Hidden();
			break;
			
			case GarageState.SelectUp:
				SelectUp();
			break;
			
			case GarageState.UpdateUp:
				UpdateUp();
			break;
		}
	}
	
	void Hidden() {
		DrawGarageButtonAndMoney();
		
		GUI.DrawTexture(playButtonRect, playButtonTexture);
		
		// An empty default GUIStyle draws nothing, so the button is an invisible click area over
		// the texture drawn just before it.
		if(GUI.Button(playButtonRect, "", buttonStyle)) {
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
	
	void SelectUp() {
		DrawGarageButtonAndMoney();
		
		if(GUI.Button(movePreviousRect, movePreviousTexture, buttonStyle)) {
			MovePrevious();
		}
		if(GUI.Button(moveNextRect, moveNextTexture, buttonStyle)) {
			MoveNext();
		}
		
		for(int i = 0; i < upgradesButtonsRects.Length; i++) {
			GUI.DrawTexture(upgradesButtonsRects[i], upgradesButtonsTextures[i]);
			if(GUI.Button(upgradesButtonsRects[i], "", buttonStyle)) {
				selectedUp = i;
				
				state = GarageState.UpdateUp;
			}
		}
	}
	
	void UpdateUp() {
		DrawGarageButtonAndMoney();
		// Draws the arrows and icons under the panel so they stay clickable; clicking another icon
		// switches selectedUp.
		SelectUp();
		
		GUI.Label(updateTitleRect, upgradesNames[selectedUp], titleTextStyle);
		
		GUI.Box(updateGroupRect, "");
		
		GUI.BeginGroup(updateGroupRect);
		
		GUI.DrawTexture(updateBackgroundRect, updateBackgroundTexture);
		// The fill width is 0.095 of the group width per level, so level 10 gives 0.95, the same
		// width as the background.
		GUI.DrawTexture(new Rect(updateGroupRect.width * 0.025f, updateGroupRect.height * 0.05f, 
		updateGroupRect.width * 0.095f * upgradesValues[selectedUp], updateGroupRect.height * 0.4f), updateFillTexture);
		GUI.Label(updateBackgroundRect, upgradesValues[selectedUp] + " / 10", titleTextStyle);
		
		if(upgradesValues[selectedUp] < 10) {
			// Each level costs 1000 more than the last; at level 3 the next level costs 4000.
			int price = (upgradesValues[selectedUp] + 1) * 1000;
			GUI.Label(updatePriceRect, "$ " + price, textStyle);
			
			GUI.DrawTexture(updateBuyRect, updateBuyTexture);
			if(GUI.Button(updateBuyRect, "", buttonStyle)) {
				// If there is not enough money, the click does nothing and nothing is saved.
				if(money >= price) {
					money -= price;
					upgradesValues[selectedUp]++;
					
					SavePrefs();
				}
			}
		}
		
		GUI.EndGroup();
	}
	
	void DrawGarageButtonAndMoney() {
		GUI.Label(moneyRect, "$ " + money, textStyle);
		GUI.DrawTexture(garageButtonRect, garageButtonTexture);
		if(GUI.Button(garageButtonRect, "", buttonStyle)) {
			// Any state other than Hidden, including UpdateUp, returns to Hidden.
			state = state == GarageState.Hidden ? GarageState.SelectUp : GarageState.Hidden;
		}
	}
	
	//Машина выбранная в гараже
	void MovePrevious() {
		//Если не первая машина то выбираем предыдущую
		if(curCarNum - 1 >= 0) {
			// The index stops at the ends of Cars rather than wrapping; InstantiateCar still
			// rebuilds the preview.
			curCarNum--;
		}
		InstantiateCar();
	}
	void MoveNext() {
		//Если не последняя машина то выбираем следующую
		if(curCarNum + 1 < Cars.Length) {
			curCarNum++;
		}
		InstantiateCar();
	}
	/*
	Удаляем текущую машину
	Создаем новую машину
	*/
	void InstantiateCar() {
		Destroy(curCar);
		curCar = Instantiate(Cars[curCarNum], carPosition.position, Quaternion.identity) as GameObject;
		// Only the preview copy loses its CarPlayer and rigidbody, so it stays still at
		// carPosition without physics; the prefab keeps both.
		Destroy(curCar.GetComponent<CarPlayer>());
		Destroy(curCar.rigidbody);
		
		// This holds the prefab, not the preview instance destroyed on the next switch.
		SelectedCar = Cars[curCarNum];
	}
}
