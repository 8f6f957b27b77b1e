using UnityEngine;


public class AdRemovalModule : AbstractModule {
	public override void handleEvent(PEventObject _thisEvent) {
		PEvent _event = _thisEvent.m_event;
		switch(_event) {
			case PEvent.PurchasedStoreItem :
				IntPEventObject intEvent = _thisEvent as IntPEventObject;
				int id = intEvent.m_int;
				//hard coding the ad id, there shouldn't be need to use google or amazon specific ad placements for removal
				ValvorioAdManager.disableAds();
				break;
		}
	}
}
