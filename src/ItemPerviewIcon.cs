/*
 * Shows an item's name and preview sprite, filled in when Item is assigned.
 */
using UnityEngine;

public class ItemPerviewIcon : MonoBehaviour {
    public UnityEngine.UI.Text ItemName;
    public UnityEngine.UI.Image ItemPerview;
    public Item m_Item;
    public Item Item {
        get {
            return m_Item;
        }
        set {
            m_Item = value;
            // A null item is stored but leaves the previous name and sprite shown.
            if (m_Item == null) {
                return;
            }
            ItemName.text = m_Item.Name;
            // Perview is a path under a Resources folder.
            ItemPerview.sprite = Resources.Load<Sprite>(m_Item.Perview);
            ItemPerview.preserveAspect = true;
        }
    }

    void Start () {
    }

    void Update () {
    }
}
