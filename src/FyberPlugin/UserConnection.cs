/*
 * Two connection kinds, wifi and three_g, valued zero and one.
 */
namespace FyberPlugin
{
    public enum UserConnection
    {
        wifi,
        three_g
    }
}
