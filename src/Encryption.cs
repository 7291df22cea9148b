namespace LinkClient
{
    /// <summary>
    /// The chat protocol's character cipher. Each printable ASCII character (' ' to '~') is moved
    /// a fixed number of places along that range, wrapping round; every other character, such as
    /// '\0', '\n' or '\r', passes unchanged, so the result stays ASCII.
    /// </summary>
    public class Encryption
    {
        private const int iShift = 17;
        private const int iRange = '~' - ' ' + 1;

        public static string EncryptData(char[] cData)
        {
            return ShiftData(cData, iShift);
        }

        public static string DecryptData(char[] cData)
        {
            return ShiftData(cData, iRange - iShift);
        }

        private static string ShiftData(char[] cData, int iPlaces)
        {
            char[] cResult = new char[cData.Length];

            for (int i = 0; i < cData.Length; i++)
            {
                if (cData[i] >= ' ' && cData[i] <= '~')
                {
                    cResult[i] = (char)(' ' + (cData[i] - ' ' + iPlaces) % iRange);
                }
                else
                {
                    cResult[i] = cData[i];
                }
            }

            return new string(cResult);
        }
    }
}
