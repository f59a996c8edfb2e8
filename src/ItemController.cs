/*
 * Binds one editor list row to an ItemData: Initialize shows its ID and stores two callbacks. The
 * edit and remove handlers then call those callbacks with that same ItemData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemController : MonoBehaviour
{
    public delegate void EditItem(ItemData itemData);

    public delegate void RemoveItem(ItemData itemData);

    private EditItem _onEditItem;
    private RemoveItem _onRemoveItem;

    private ItemData _itemData;
    public Text TextObject;

    public void Initialize(ItemData itemData, EditItem editItemFunction, RemoveItem removeItemFunction)
    {
        _itemData = itemData;
        _onEditItem = editItemFunction;
        _onRemoveItem = removeItemFunction;
        TextObject.text = _itemData.ItemID.ToString();
    }

    public void OnEditClicked()
    {
        _onEditItem(_itemData);
    }

    public void OnRemoveClicked()
    {
        _onRemoveItem(_itemData);
        // The row is destroyed after the callback has run, so it disappears without the item panel
        // being rebuilt.
        Destroy(gameObject);
    }


}
