namespace Brisatec.Settings
{
    public enum UIImageType
    {
        CloseActionPanelButton,
        CableCarBottomActionPanelButton,
        CableCarDownActionPanelButton,
        CableCarTopActionPanelButton,
        CableCarUpActionPanelButton,
        CraterJumpActionPanelButton,
        ElevatorDownActionPanelButton,
        ElevatorPushActionPanelButton,
        ElevatorUpActionPanelButton,
        RideCartActionPanelButton
    }
}
