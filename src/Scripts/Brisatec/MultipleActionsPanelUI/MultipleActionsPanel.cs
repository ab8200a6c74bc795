/*
 * Adds no members, so it behaves exactly as OverlayMenu.
 */
using UnityEngine;

namespace Brisatec.UI
{
  public class MultipleActionsPanel : OverlayMenu
  {
  }
}
