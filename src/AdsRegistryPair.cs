/*
 * Inspector entry pairing an ad network type with its client.
 */
using UnityEngine;

[System.Serializable]
public class AdsRegistryPair
{
    public AdsType type;
    public AdsBase adsBase;
}
