/*
 * Shows the three market exchange rates in text labels found by name at construction. UpdateInfo
 * formats each ratio with two decimals followed by ":1", so 1.5 becomes "1.50:1". The
 * iron-to-crystal figure comes from MarketInfo.GetIronToCrystalRatio rather than a stored field,
 * and UpdateReplay resets all three labels to MarketInfo.CreateDefault().
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketManager
{
    private Text woodToIronText, woodToCrystalText, ironToCrystalText;

    public MarketManager()
    {
        woodToIronText = GameObject.Find("WoodToIronText").GetComponent<Text>();
        woodToCrystalText = GameObject.Find("WoodToCrystalText").GetComponent<Text>();
        ironToCrystalText = GameObject.Find("IronToCrystalText").GetComponent<Text>();

        UpdateReplay();
    }

    public void UpdateReplay()
    {
        UpdateInfo(MarketInfo.CreateDefault());
    }

    public void UpdateInfo(MarketInfo marketInfo)
    {
        woodToIronText.text = marketInfo.woodToIron.ToString("0.00") + ":1";
        woodToCrystalText.text = marketInfo.woodToCrystal.ToString("0.00") + ":1";
        ironToCrystalText.text = marketInfo.GetIronToCrystalRatio().ToString("0.00") + ":1";
    }
}
