using BrataRen.Framework.Services.StoreSystem;

/// <summary>
/// Concrete store config whose catalog holds three consumable packs, all of type 1 with reward 0.
/// </summary>
public class StoreConfig : Config {

    public override string GOOGLE_STOREKEY {
        get {
            return "YOUR_GOOGLE_PLAY_LICENSE_KEY";
        }
    }

    /// <summary>
    /// A new array is built on every get, so each Config lookup works on a fresh copy.
    /// </summary>
    public override Product[] defaultProducts {
        get {
            return new Product[] {
                new Product("small_diamond_pack", 1, 4.99f, "499", "USD", 0, true),
                new Product("medium_diamond_pack", 1, 9.99f, "999", "USD", 0, true),
                new Product("large_diamond_pack", 1, 49.99f, "4999", "USD", 0, true)
            };
        }
    }
}
