/*
 * Declares a touch callback delegate, a set of explicitly numbered tags for binary JSON value
 * kinds, and a page interface that reports looping and shows pages by index.
 */
using Bones2D;
using UnityEngine;


public delegate void TouchEventHandler(TouchEventArgs args);

#region JSON Object

namespace Bones2D
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
#endregion JSON Object

namespace UnityEngine.UI
{
    public interface IPage
    {
        bool PageIsLoop();
        void ShowPage(int index);
    }
}
