namespace MELDERIA.TubePipe.Enums
{
    public static class Constants
    {
        /// <summary>
        /// A small length tolerance, in Inventor's internal unit (cm).
        /// </summary>
        public const double GEOMETRY_TOL = 0.001;
    }
}
