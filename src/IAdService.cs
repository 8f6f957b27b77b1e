/// <summary>
/// Contract for an ad provider: a name, an init call, and for each AdPlacement a ready check,
/// caching and display.
/// </summary>
public interface IAdService {
	
	string getName();
	void init();
	bool hasAdReady(AdPlacement _placement);
	void cacheAd(AdPlacement _placement);
	void showAd(AdPlacement _placement);
}
