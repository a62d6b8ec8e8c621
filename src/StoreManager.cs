/*
 * Tracks one-time store unlocks, persists them as database flags and raises OnStoreUpdate when one
 * changes. Start restores only hasRemoveAds from the database and subscribes to the store's
 * purchase event, which Destroy removes. Both must reach the same GameServices store instance for
 * the unsubscribe to match.
 */
using System;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.StoreSystem;

/// <summary>
/// Store manager which is separated from the other main crap.
/// </summary>
public class StoreManager : IProvider {
	private const string COIN_DOUBLER_KEY = "has_coin_doubler";
	private const string REMOVE_ADS_KEY = "has_remove_ads";
	private const string STARTER_PACK_KEY = "has_starter_pack";

    public event EventHandler OnStoreUpdate;

	public bool hasCoinDoubler { get; private set; }
	public bool hasRemoveAds { get; private set; }
	public bool hasStarterPack { get; private set; }

	/// <summary>
	/// Returns early once owned, so the database write and the event happen only on the first
	/// unlock.
	/// </summary>
	public void OnBuyCoinDoubler() {
		if(this.hasCoinDoubler) {
			return;
		}

		this.hasCoinDoubler = true;
		GameServices.GetDB().SetBool(COIN_DOUBLER_KEY, true);

		if(this.OnStoreUpdate != null) {
			this.OnStoreUpdate(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Besides recording the purchase, it turns the ADS_ENABLED setting off.
	/// </summary>
	public void OnBuyRemoveAds() {
		if(this.hasRemoveAds) {
			return;
		}

		this.hasRemoveAds = true;
		GameServices.GetDB().SetBool(REMOVE_ADS_KEY, true);
        GameServices.GetDB().SetBool(SettingsType.ADS_ENABLED, false);

		if(this.OnStoreUpdate != null) {
			this.OnStoreUpdate(this, EventArgs.Empty);
		}
	}
    
    /// <summary>
    /// Runs for every product the store reports purchased, whatever its type.
    /// </summary>
    void HandleOnPurchaseProduct(Product product)
    {
        BrataRen.ALDATIA.PlayerUtils.SetDidIAP(true, true);
    }

	public void Awake () {
	}

	public void Start () {
		this.hasRemoveAds = GameServices.GetDB().GetBool(REMOVE_ADS_KEY);

        GameServices.GetStore().OnPurchaseProduct += HandleOnPurchaseProduct;
	}

	public void Destroy () {
        GameServices.GetStore().OnPurchaseProduct -= HandleOnPurchaseProduct;
	}
}
