/*
 * Shows a currency icon 4.5 units above a position, restarting it by toggling it off and on, or
 * hides it. The sprite is indexed by the currency enum's integer value, so CurrencySprite must
 * follow enum order.
 */
using UnityEngine;

public class PopupVisualCurrency : MonoBehaviour {
    GameObject _object;
    SpriteRenderer _sprite;

    public Sprite[] CurrencySprite;


    void Start() {
        _object = gameObject;
        _sprite = Helper.FindComponentInChildWithTag<SpriteRenderer>(_object.transform, "VisualCurrencySprite");
    }

    public void Show(bool status, Currency.eCurrency currency, Vector3 position) {
        if (status) {
            _object.transform.localPosition = new Vector3(position.x, position.y + 4.5f, position.z);
            _sprite.sprite = CurrencySprite[(int)currency];

            _object.SetActive(false);
            _object.SetActive(true);
        }
        else {
            _object.SetActive(false);

        }
    }
}
