/*
 * Provides an on-screen player editor. Start copies the player's food, flour, capture bread and
 * MeowBux into fields. OnGUI shows a toggle and, when on, four sliders with a Set Values button.
 * SetValues turns each field into a difference from the live value and applies it through the
 * player's Add methods.
 */
using System.Diagnostics;
using UnityEngine;

public class BKPlayerEditor : MonoBehaviour
{
	
	[SerializeField]
	private bool Show;
	
	[SerializeField]
	private int Food;
	
	[SerializeField]
	private int Bread;
	
	[SerializeField]
	private int Flour;
	
	[SerializeField]
	private int Meobux;
	
	[Conditional("DEBUG")]
	private void Start()
	{
        Food = (int)BFSingleton<BKPlayer>.Instance.Food;
        Flour = (int)BFSingleton<BKPlayer>.Instance.Flour;
        Bread = (int)BFSingleton<BKPlayer>.Instance.CaptureBread;
        Meobux = (int)BFSingleton<BKPlayer>.Instance.MeowBux;
	}

	public void SetValues()
	{
		BKPlayer player = BFSingleton<BKPlayer>.Instance;
		// For example, food at 500 against a player value of 320 calls AddFood(180). A zero
		// difference makes no call.
		int foodVar = Food - (int)player.Food;
		if(foodVar != 0)
		{
			player.AddFood(foodVar);
		}
		int breadVar = Bread - (int)player.CaptureBread;
		if(breadVar != 0)
		{
			player.AddCaptureBread(breadVar);
		}
		int meowbuxVar = Meobux - (int)player.MeowBux;
		if(meowbuxVar != 0)
		{
			player.AddMeowBux(meowbuxVar);
		}
		int flourVar = Flour - (int)player.Flour;
		if(flourVar != 0)
		{
			player.AddFlour(flourVar);
		}
	}

	[Conditional("DEBUG")]
	public void OnGUI()
	{
		Show = GUI.Toggle(new Rect(25.0f, 0, 100.0f, 30.0f), Show, "Edit Player");
		if(Show)
		{
			GUI.Label(new Rect(25.0f, 20.0f, 100.0f, 30.0f), "Bread " + Bread);
			// Slider values are rounded to whole numbers and limited to the range 0 to 1000.
			Bread = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(25, 40, 100, 30), Bread, 0.0f, 1000.0f));

            GUI.Label(new Rect(25.0f, 60.0f, 100.0f, 30.0f), "Bux " + Meobux);
			Meobux = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(25, 80, 100, 30), Meobux, 0.0f, 1000.0f));

			GUI.Label(new Rect(25.0f, 100.0f, 100.0f, 30.0f), "Food " + Food);
			Food = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(25, 120, 100, 30), Food, 0.0f, 1000.0f));

			GUI.Label(new Rect(25.0f, 140.0f, 100.0f, 30.0f), "Flour " + Flour);
			Flour = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(25, 160, 100, 30), Flour, 0.0f, 1000.0f));

			if(GUI.Button(new Rect(10, 180, 100, 30), "Set Values"))
			{
				SetValues();
			}
		}
	}
}
