// Stand-in for the EasyButtons add-on: [Button] marks a method as an inspector button in the
// editor. There is no editor here, so nothing runs it.
using System;

namespace EasyButtons
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute { }
}
