/*
 * Window manager that adds inspector references to an items grid and a buildings grid.
 */
using UnityEngine;

public class UpgradesWindowManager : WindowManager {

    public UIGrid itemsGrid;
    public UIGrid buildingsGrid;
}
