/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using RenleZa;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.popup;

namespace Assets.Scripts.ui.menu.treasure {
  class UITreasureBonus {
    public UITreasureBonus() {
    }
  }
}
