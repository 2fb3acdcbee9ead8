using System;

namespace VallezaFramework
{
    /// <summary>
    /// Marks a method that the ListenerFrameComponent makes reachable under its class's member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AddListenerEventAttribute : Attribute
    {
    }
}
