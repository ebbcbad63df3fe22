/*
 * Calls DeactivateMenuItems from Awake, before any Start runs.
 */
using UnityEngine;

public class MenuInitializer : MonoBehaviour 
{
    private void Awake()
    {
        DeactivateMenuItems();
    }

    private void DeactivateMenuItems()
    {
    }
}
