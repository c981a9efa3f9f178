/*
 * Menu that starts hidden: Start first lets BaseMenu cache the components, then disables the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMenu : BaseMenu
{
    protected override void Start()
    {
        base.Start();
        DisableMenu();
    }
}
