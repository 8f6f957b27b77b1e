/*
 * A module subclass with only an empty constructor and no behaviour.
 */
using UnityEngine;

public class NewCheevosModule : AbstractModule
{
    public NewCheevosModule()
        : base()
    {
 
    }
}
