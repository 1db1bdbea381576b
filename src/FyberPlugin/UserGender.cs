/*
 * Gender values by declared order: male zero, female one, other two.
 */
namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other
    }
}
