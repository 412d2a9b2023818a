/*
 * Which ear a value applies to; Left is the default value 0.
 */
namespace DORRAVEL.Models
{
    public enum Ear
    {
        Left,
        Right
    }
}
