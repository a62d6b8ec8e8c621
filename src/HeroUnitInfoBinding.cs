/*
 * Hands the bound HeroUnitData to the HeroUnitInfoButton through its heroUnitData member.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.DataBinding.Core;
using BrataRen.ALDATIA;

public class HeroUnitInfoBinding : ComponentBinding<HeroUnitInfoButton, HeroUnitData>
{
	protected override void OnValueChanged(HeroUnitData value)
	{
        component.heroUnitData = value;
	}
}
