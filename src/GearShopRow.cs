/*
 * Builds a horizontal row of 2D gear buttons, one per GearShopWeapon in items, and remembers which
 * one is picked as a 1-based level saved under myDatakey. Awake lays the buttons out and reads the
 * saved level, and show highlights that button. A press deselects every other button and saves the
 * new choice.
 */
using UnityEngine;

public class GearShopRow : MonoBehaviour
{
	[SerializeField]
	private int y;
	[SerializeField]
	private PEvent myEvent;
	[SerializeField]
	private string myDatakey;

	[SerializeField]
	private GearShopWeapon[] items;
	private T2DGearButton[] buttons;

	private int currentLevel;

	private float spacing=50f;


	private void Awake()
	{
		load ();
	}

	private void load()
	{
		Vector3 pos = new Vector3 (-250, y, 0);
		buttons = new T2DGearButton[items.Length];
		for (int i=0; i<items.Length; i++) {
		
			T2DGearButton b = gameObject.AddComponent<T2DGearButton>();
			b.setEntity(T2DSpriteFrames.getFrame(22),80,80);
			b.setPosition(pos);
			b.setLabel(items[i].itemName.ToString());
			b.setPrizeLabel(items[i].prize.ToString());
			buttons[i]=b;
			b.setEvent(new PEventObject(myEvent));
			pos.x+=b.getWidth()+spacing;
			b.tweenIn();

			b.selected+=onButtonPress;
		
		}

		currentLevel =  SaveManager.loadValueInt(myDatakey);
	}

	public void show()
	{
		// Level 0 means nothing is picked; otherwise level n maps to button n-1, clamped so a
		// stored level larger than the row selects the last button.
		int index = Mathf.Clamp(currentLevel-1,0,buttons.Length-1);
		if(currentLevel>0)
		{
			buttons[index].setSelected();
		}
	}

	private void onButtonPress(T2DGearButton _selected)
	{
		for (int i=0; i<buttons.Length; i++) {
			T2DGearButton b = buttons[i];
			if(b==_selected)
			{
				SaveSelection(i+1);
				b.setSelected();
			}else{

				b.deselect();
			
			}

		}
	
	}

	private void SaveSelection(int index)
	{
		SaveManager.saveValue(myDatakey,index);
		currentLevel = index;
	
	}

	public void hide()
	{
	}

	void OnDestroy()
	{
		for(int i=0; i<buttons.Length; i++)
		{
			buttons[i].selected-=onButtonPress;
			T2D.safeDestroy(ref buttons[i]);
		}
	}
}
