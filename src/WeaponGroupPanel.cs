/*
 * Pop-up that lists a ship's weapon slots. Show clears old rows and creates one WeaponGroupItem
 * row per slot under Viewport. Hide, also called on Escape, closes the panel and clears the rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponGroupPanel : MonoBehaviour {
	public GameObject Viewport;
	public GameObject WeaponGroupItemPerfab;

	public void Show(Ship ship) 
	{
		// A null ship leaves the panel as it was.
		if (null == ship) {
			return;
		}

		this.gameObject.SetActive(true);

		// Destroy is deferred, so indexing up to childCount still reaches every old child; they
		// disappear at frame end.
		for (int i = 0; i < Viewport.transform.childCount; ++i) {
			GameObject child = Viewport.transform.GetChild(i).gameObject;
			Object.Destroy(child);
		}

		// Rows follow m_WeaponSlots order, one per slot.
		for (int i = 0; i < ship.m_WeaponSlots.Count; ++i) {
			GameObject weaponGroupItem = GameObject.Instantiate(WeaponGroupItemPerfab);
			weaponGroupItem.transform.SetParent(Viewport.transform);
			weaponGroupItem.GetComponent<WeaponGroupItem>().WeaponSlot = ship.m_WeaponSlots[i];
		}
	}

	public void Hide() 
	{
		this.gameObject.SetActive(false);
		for (int i = 0; i < Viewport.transform.childCount; ++i) {
			GameObject child = Viewport.transform.GetChild(i).gameObject;
			Object.Destroy(child);
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Hide();
		}
	}
}
