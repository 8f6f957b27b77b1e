using UnityEngine;

/// <summary>
/// This class stores the number of objects for a randomized game asset
/// </summary>

public class RandomizedEditorItem : MonoBehaviour
{

    [SerializeField]
    public int minItemCount = 1;

    [SerializeField]
    public int maxItemCount = 1;
}
