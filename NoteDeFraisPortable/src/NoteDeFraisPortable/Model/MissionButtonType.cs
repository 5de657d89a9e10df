/*
 * Mission button kinds numbered 0 to 5; Valid is an alias of Validate, value 3.
 */
namespace NoteDeFraisPortable.Model
{
    public enum MissionButtonType
    {
        Close = 0,
        Export = 1,
        Submit = 2,
        Validate = 3,
        Delete = 4,
        Refuse = 5,
        Valid = Validate,
    }
}
