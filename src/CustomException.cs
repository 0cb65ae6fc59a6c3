using System;

namespace OffsetPath
{
    /// <summary>
    /// Raised when a skeleton group would get a second main profile, or a joined or split bone ring has the wrong bone count.
    /// </summary>
    public class CustomException : Exception
    {

        public CustomException(string message)
            : base(message)
        {
        }

    }
}
