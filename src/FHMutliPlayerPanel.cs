/*
 * An empty MonoBehaviour component with only a parameterless constructor and no behaviour.
 */
using UnityEngine;

public class FHMutliPlayerPanel : MonoBehaviour
{
    #region public functions

    public FHMutliPlayerPanel()
    {
    }
    #endregion
}
