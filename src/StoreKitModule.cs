/*
 * Empty store module that adds nothing to AbstractModule.
 */
using UnityEngine;

public class StoreKitModule : AbstractModule {

}
