/*
 * Admin UI controller with no members of its own; all its behaviour comes from UIController.
 */
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.UIElements;
using UnityEngine;
using UnityEngine.UI;

public class ServiciesAdminUIController : UIController
{
}
