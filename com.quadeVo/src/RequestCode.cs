namespace com.quadeVo
{
    /// <summary>
    /// Request codes of the screens opened for a result from the invoice form and the device: the
    /// values are the ones the receiving OnActivityResult handlers test.
    /// </summary>
    public enum RequestCode
    {
        PickInvoicePhoto = Constants.CameraRequestCode,
        ItemizedGuests = 6,
        PickProject = 7,
        TakeAttachedFileRequest = 7,
        SelectPerdiem = 155
    }

    /// <summary>
    /// Request code of the mission export screen, handled by SlidingMenuActivity (case 5).
    /// </summary>
    public enum ExportActivityRequestCode
    {
        ExportMission = 5
    }
}
