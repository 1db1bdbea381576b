/*
 * Education levels with implicit values from other (zero) to doctorate (eight).
 */
namespace FyberPlugin
{
    public enum UserEducation
    {
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }
}
