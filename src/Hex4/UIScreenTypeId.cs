/*
 * Lists UI screen kinds; None is 0, the value of any unset field.
 */
namespace Alsanor.Hex4
{
    public enum UIScreenTypeId
    {
        None,
        GameObject,
        NGUI,
        UGUI
    }
}
