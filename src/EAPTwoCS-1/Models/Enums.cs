/*
 * Sets where screen images come from and which kind of IO control is used.
 */
namespace Models
{
    public enum ScreenSource
    {
        Camera,
        VGA
    }

    public enum IOControlCategory
    {
        None,
        Serial
    }
}
