using UnityEngine;

#pragma warning disable 0414
/// <summary>
/// Declares no members of its own.
/// </summary>
public class StoreKitAmazonModule : AbstractModule {
}
