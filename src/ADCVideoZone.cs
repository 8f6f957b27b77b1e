/*
 * Holds a video zone id and its ADCVideoZoneType, both set by the constructor.
 */
using System;

public class ADCVideoZone {
    public ADCVideoZoneType zoneType;
    public string zoneId = string.Empty;

    public ADCVideoZone(String newZoneId, ADCVideoZoneType newVideoZoneType)
    {
        zoneId = newZoneId;
        zoneType = newVideoZoneType;
    }
}
