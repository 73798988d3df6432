/*
 * Forwards a unit button's click and index identifier to the shared NationInfocardController.
 */
using UnityEngine;

public class NationInfocardButtonController : XMonoObject
{
    public enum Identifier
    {
        BattleUnitBegin
    }

    public Identifier buttonIdentifier;

    public void OnClicked()
    {
        NationInfocardController.Current.OnButtonClicked(buttonIdentifier);
    }
}
