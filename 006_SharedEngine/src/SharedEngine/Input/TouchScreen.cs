namespace SharedEngine.Input
{
    /// <summary>
    /// Settings of the touch screen shared by all screen input.
    /// </summary>
    public static class TouchScreen
    {
        private static bool s_isMultiTouch = false;

        /// <summary>
        /// Whether more than one finger is followed at a time; screens with a virtual pad turn it
        /// on and the others turn it off again.
        /// </summary>
        public static bool IsMultiTouch
        {
            get { return s_isMultiTouch; }
            set { s_isMultiTouch = value; }
        }
    }
}
