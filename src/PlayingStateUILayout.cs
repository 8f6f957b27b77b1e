/*
 * Static layout values for the playing state's controller groups. For each of two device sets
 * there are three group transforms at the bottom, left and right screen edges, plus relative move
 * and attack offsets for a single layout and a dual layout. The later offsets derive from the
 * earlier ones by fixed shifts. Every value is computed once at type initialization from the
 * screen size and scale factor at that moment.
 */
using UnityEngine;

/// <summary>
/// Holds all the different calculations for the Playing State's UI layout for it's existing ControllerGroups.
/// </summary>
internal static class PlayingStateUILayout
{
    /// <summary>
    /// For iPad
    /// </summary>
    public static EntityTransform[] ControllerGroupTransformsIpad =
    {
        new EntityTransform(0, -Screen.height * 0.5f * Lantalin.screenInverseScaleFactor, 0f, 0.9f),
        new EntityTransform(-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor, 0, -90f, 0.75f),
        new EntityTransform(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor, 0, 90f, 0.75f)
    };

    public static Vector3 controllerMovePositionSingleIpad = new Vector3(
        -Screen.width * 0.5f * Lantalin.screenInverseScaleFactor + 210, 150f, 0);

    public static Vector3 controllerAttackPositionSingleIpad = new Vector3(
        Screen.width * 0.5f * Lantalin.screenInverseScaleFactor - 210, 150f, 0);

    /// <summary>
    /// These use half the screen height where the single offsets use half the width; in a group
    /// rotated by 90 degrees, the x offset runs along the screen's height.
    /// </summary>
    public static Vector3 controllerMovePositionDualIpad = new Vector3(
        -Screen.height * 0.5f * Lantalin.screenInverseScaleFactor + 140, 120f, 0);

    public static Vector3 controllerAttackPositionDualIpad = new Vector3(
        Screen.height * 0.5f * Lantalin.screenInverseScaleFactor - 140, 120f, 0);

    /// <summary>
    /// For iPhone that have smaller Lantalin.screenInverseScaleFactor
    /// </summary>
    public static EntityTransform[] ControllerGroupTransformsIphone =
    {
        new EntityTransform(0, -Screen.height * 0.5f * Lantalin.screenInverseScaleFactor, 0f, 1f),
        new EntityTransform(-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor, 0, -90f, 1f),
        new EntityTransform(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor, 0, 90f, 1f)
    };

    /// <summary>
    /// Static initializers run in text order, so the referenced fields are already set here, and
    /// moving these lines above them would read zero vectors. Example: the move x becomes minus
    /// half the scaled width plus 240, and y becomes 190.
    /// </summary>
    public static Vector3 controllerMovePositionSingleIphone = controllerMovePositionSingleIpad +
                                                               new Vector3(30, 40f, 0);

    public static Vector3 controllerAttackPositionSingleIphone = controllerAttackPositionSingleIpad +
                                                                 new Vector3(-30, 40f, 0);

    public static Vector3 controllerMovePositionDualIphone = controllerMovePositionDualIpad + new Vector3(15, 10f, 0);

    public static Vector3 controllerAttackPositionDualIphone =
        controllerAttackPositionDualIpad + new Vector3(-15, 10f, 0);
}
