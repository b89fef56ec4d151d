/*
 * Holds two market exchange ratios, both relative to wood, and derives the iron-to-crystal ratio
 * from them.
 */
using UnityEngine;

public class MarketInfo {
    public float woodToIron;
    public float woodToCrystal;

    public static MarketInfo CreateDefault() {
        return new MarketInfo(3.0f, 10.0f);
    }

    public MarketInfo(float woodToIron, float woodToCrystal) {
        this.woodToIron = woodToIron;
        this.woodToCrystal = woodToCrystal;
    }

    public MarketInfo(MarketInfo o) {
        this.woodToIron = o.woodToIron;
        this.woodToCrystal = o.woodToCrystal;
    }

    /// <summary>
    /// Divides the two wood ratios; the defaults give 10 / 3, about 3.33. A zero woodToIron gives
    /// infinity or NaN under float division.
    /// </summary>
    public float GetIronToCrystalRatio() {
        return woodToCrystal / woodToIron;
    }

    public void SetRatios(float _woodToIronRatio, float _woodToCrystalRatio) {
        woodToIron = _woodToIronRatio;
        woodToCrystal = _woodToCrystalRatio;
    }
}
