/*
 * Window manager exposing the grid that holds the store's product tiles.
 */
using UnityEngine;

public class InAppsWindowManager : WindowManager {

    public UIGrid itemsGrid;

	
}
