/*
 * Hands the bound HeroUnitData to the HeroUnitUpgradeButton by assigning its heroUnitData member.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.DataBinding.Core;
using BrataRen.ALDATIA;

public class HeroUnitUpgradeBinding : ComponentBinding<HeroUnitUpgradeButton, HeroUnitData>
{
	protected override void OnValueChanged(HeroUnitData value)
	{
        component.heroUnitData = value;
	}
}
