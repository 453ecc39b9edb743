/*
 * End-of-level result panel. Succeed or Lose switches between the success and failure title and
 * description labels, then fills SopilsOfWarGrad with one ItemPerviewIcon per item. Icons are
 * appended, so calling either method again adds to the ones already shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelShutPanel : MonoBehaviour {
    public UnityEngine.UI.Text SucceedL;
    public UnityEngine.UI.Text LoseL;
    public UnityEngine.UI.Text SucceedDescriptionL;
    public UnityEngine.UI.Text LoseDescriptionL;
    public GameObject SopilsOfWarGrad;
    public ItemPerviewIcon ItemPerviewPerfab;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Succeed(List<Item> items) {
        SucceedL.gameObject.SetActive(true);
        LoseL.gameObject.SetActive(false);
        SucceedDescriptionL.gameObject.SetActive(true);
        LoseDescriptionL.gameObject.SetActive(false);
        // An empty list leaves the grid unchanged.
        foreach (Item item in items) {
            // Cloning the prefab component yields a new ItemPerviewIcon, and setting its Item
            // fills in the name and sprite.
            GameObject itemPerview = Instantiate(ItemPerviewPerfab).gameObject;
            itemPerview.GetComponent<ItemPerviewIcon>().Item = item;
            itemPerview.transform.SetParent(SopilsOfWarGrad.transform);
            // SetParent keeps world scale by default, so the local scale is reset to 1 to match
            // the grid.
            itemPerview.transform.localScale = new Vector3(1,1,1);
        }
    }
    public void Lose(List<Item> items) {
        SucceedL.gameObject.SetActive(false);
        LoseL.gameObject.SetActive(true);
        SucceedDescriptionL.gameObject.SetActive(false);
        LoseDescriptionL.gameObject.SetActive(true);
        foreach (Item item in items) {
            GameObject itemPerview = Instantiate(ItemPerviewPerfab).gameObject;
            itemPerview.GetComponent<ItemPerviewIcon>().Item = item;
            itemPerview.transform.SetParent(SopilsOfWarGrad.transform);
            itemPerview.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
