/*
 * Licence-count levels whose values equal the lower bound named in each member.
 */
namespace NoteDeFraisPortable.Model
{
    public enum LicencesNumberLevelEnum
    {
        Between1And9 = 1,
        Between10And24 = 10,
        Between25And49 = 25,
        Between50And74 = 50,
        EqualOrMoreThan75 = 75,
    }
}
