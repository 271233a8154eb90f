/// <summary>
/// Which store build this is. The phone builds (Google Play, Amazon) carry ads; the TV builds (OUYA,
/// Fire TV) are played with a gamepad.
/// </summary>
public class SKUHelper {

	public enum SKU {
		GooglePlay,
		Amazon,
		OUYA,
		FireTV,
	}

	public static SKU sku = SKU.GooglePlay;

	public static bool IsOUYA() {
		return sku == SKU.OUYA;
	}

	public static bool IsFireTV() {
		return sku == SKU.FireTV;
	}

	public static bool HasAds() {
		return sku == SKU.GooglePlay || sku == SKU.Amazon;
	}
}
