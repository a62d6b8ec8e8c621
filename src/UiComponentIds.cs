/*
 * Index, name and type tables for the two Ui components. Each array lists its entries in index
 * order, so position 1 holds HeroInfo.
 */
using System;

public static class UiComponentIds {
    public const int GenericPopup = 0;
    public const int HeroInfo = 1;

    public const int TotalComponents = 2;

    public static readonly string[] componentNames = {
        "GenericPopup",
        "HeroInfo"
    };

    public static readonly Type[] componentTypes = {
        typeof(GenericPopupComponent),
        typeof(HeroInfoComponent)
    };
}
