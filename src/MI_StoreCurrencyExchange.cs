/*
 * Currency exchange panel that keeps its state in PlayerPrefs: Exchange_Type (1 turns level points
 * into DNA, 2 turns DNA into level points) and Exchange_Point, the amount to receive. Step buttons
 * change the amount and call updateExchMenuContent to redraw. exchangeMenuAccept charges the cost,
 * grants the amount, raises DelegatesManager.OnPlayerExchangeCurrency and closes. Opening and
 * cancelling both delete the two keys, so each session starts at type 0 and amount 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;
using TMPro;

public class MI_StoreCurrencyExchange : MonoBehaviour {
    private Player player;
    public TextMeshProUGUI txtCosts;
    public GameObject[] ObjInActive;
    public Text[] TxtCount;

    private GameObject txtCostsGo;

    private void Start () {
        Debug.Log("MI_StoreCurrencyExchange=============>  "+ gameObject.name);

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        if(player == null) Debug.LogError("Player not found!");

        gameObject.transform.FindChild("Back/DNAToLVL/Head").GetComponent<Text>().text = "货币";
        gameObject.transform.FindChild("Back/LVLToDNA/Head").GetComponent<Text>().text = "DNA";
    }

    /// <summary>
    /// Steps by the DNA of one level point; the amount never drops below zero.
    /// </summary>
    public void exchangeLVLToDNA(int sign) {
        // Switching direction keeps the current amount, so it carries over from the other
        // converter.
        PlayerPrefs.SetInt("Exchange_Type",1);
        if (sign == 0) {
            PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") - GameConstants.CurrencyExchangeLVLToDNA);
        } else {
            PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") + GameConstants.CurrencyExchangeLVLToDNA);
        }
        if(PlayerPrefs.GetInt("Exchange_Point") < 0) PlayerPrefs.SetInt("Exchange_Point", 0);
        updateExchMenuContent();

    }

    /// <summary>
    /// Steps by one level point; sign 0 subtracts, any other value adds, and the amount stops at
    /// zero.
    /// </summary>
    public void exchangeDNAToLVL(int sign) {
        PlayerPrefs.SetInt("Exchange_Type",2);
        if (sign == 0) {
            PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") - 1);
        } else {
            PlayerPrefs.SetInt("Exchange_Point", PlayerPrefs.GetInt("Exchange_Point") + 1);
        }
        if(PlayerPrefs.GetInt("Exchange_Point") < 0) PlayerPrefs.SetInt("Exchange_Point", 0);
        updateExchMenuContent();

    }

    /// <summary>
    /// Cost of receiving count units. Type 1 divides, dropping any remainder; amounts built only by
    /// exchangeLVLToDNA are whole multiples of the rate. Type 2 multiplies, and any other type
    /// costs 0.
    /// </summary>
    private int getCostExch(int type , int count) {
        if (type == 1) {
            return count/GameConstants.CurrencyExchangeLVLToDNA;
        } else if (type == 2) {
            return GameConstants.CurrencyExchangeDNAToLVL * count;
        }
        return 0;
    }


    public void openExchangeMenu() {
        MI_Menu.Link.Store.HideStoreMonster();

        gameObject.SetActive(true);
        // Deleted keys read back as 0, so the panel opens in the neutral state with both
        // ObjInActive entries hidden.
        PlayerPrefs.DeleteKey("Exchange_Point");
        PlayerPrefs.DeleteKey("Exchange_Type");
        updateExchMenuContent();

    }

    public void exchangeMenuAccept() {
        if (PlayerPrefs.GetInt("Exchange_Type") == 1) {
            // The cost is checked before anything changes, so a shortfall leaves both balances
            // untouched and opens the not-enough menu in level points.
            if (player.PlayerData.GetPlayerLVLPoints() < getCostExch(1, PlayerPrefs.GetInt("Exchange_Point"))) {
                MI_Menu.Link.Store.ShowNoEnoughMenu(getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")), (int)Currency.eCurrency.LVL);
                return;
            }
            player.PlayerData.SetPlayerLVLPoints(player.PlayerData.GetPlayerLVLPoints() -
                                                  getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")));
            player.PlayerData.AddPlayerDNA(PlayerPrefs.GetInt("Exchange_Point"));
            // The event takes DNA first in both branches: the amount and cost here, and the cost
            // and amount in the DNA branch.
            DelegatesManager.OnPlayerExchangeCurrency(PlayerPrefs.GetInt("Exchange_Point"),
                getCostExch(1, PlayerPrefs.GetInt("Exchange_Point")));

        } else if (PlayerPrefs.GetInt("Exchange_Type") == 2) {
            if (player.PlayerData.GetPlayerDNA() < getCostExch(2, PlayerPrefs.GetInt("Exchange_Point"))) {
                // Shop_BuyType is set to 3 only on this DNA shortfall.
                PlayerPrefs.SetInt("Shop_BuyType", 3);
                MI_Menu.Link.Store.ShowNoEnoughMenu(getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")), (int)Currency.eCurrency.DNA);
                return;
            }
            player.PlayerData.SetPlayerDNA(player.PlayerData.GetPlayerDNA() -
                                                  getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")));
            player.PlayerData.AddLVLPoints(PlayerPrefs.GetInt("Exchange_Point"));
            DelegatesManager.OnPlayerExchangeCurrency(getCostExch(2, PlayerPrefs.GetInt("Exchange_Point")),
                PlayerPrefs.GetInt("Exchange_Point"));
        }

        // Type 0 means nothing was stepped, so the panel just closes.
        exchangeMenuCancel();
    }

    public void exchangeMenuCancel() {
        MI_Menu.Link.Store.ShowStoreMonster();

        gameObject.SetActive(false);
        PlayerPrefs.DeleteKey("Exchange_Point");
        PlayerPrefs.DeleteKey("Exchange_Type");
    }

    public void updateExchMenuContent() {
        string nameCurrency;
        // Type 1 costs level points and gets that label; every other type, 0 included, shows DNA.
        if ((PlayerPrefs.GetInt("Exchange_Type") - 1) == 0) {
            nameCurrency = "  货币";
        } else {
            nameCurrency = "  DNA";
        }

        // On the first refresh the text component is destroyed and only its GameObject is kept.
        // Each later refresh passes the string and size 24 to ZZTool.AddText as a coroutine.
        if (txtCostsGo == null) {
            txtCostsGo  = txtCosts.gameObject;
            Destroy(txtCosts);
        }
        string str = "这个花费: " + getCostExch(PlayerPrefs.GetInt("Exchange_Type"), PlayerPrefs.GetInt("Exchange_Point")) + nameCurrency;
        StartCoroutine(ZZTool.AddText(str,txtCostsGo, 24));

        // Each direction enables the opposite ObjInActive entry, and a zero amount hides both
        // afterwards.
        if (PlayerPrefs.GetInt("Exchange_Type") == 1) {
            TxtCount[0].text = string.Empty + PlayerPrefs.GetInt("Exchange_Point");
            ObjInActive[1].SetActive(true);
        } else if (PlayerPrefs.GetInt("Exchange_Type") == 2) {
            TxtCount[1].text = string.Empty + PlayerPrefs.GetInt("Exchange_Point");
            ObjInActive[0].SetActive(true);
        } else {
            TxtCount[0].text = "0";
            TxtCount[1].text = "0";
            ObjInActive[0].SetActive(false);
            ObjInActive[1].SetActive(false);
        }

        if (PlayerPrefs.GetInt("Exchange_Point") == 0) {
            ObjInActive[0].SetActive(false);
            ObjInActive[1].SetActive(false);
        }
    }
}
