/*
 * Reports whether a memory-configuration name exactly and case-sensitively matches one of two
 * fixed strings.
 */
namespace DebugNet
{
    static class DebugNetUtil
    {
        /// <summary>
        /// メモリ構成が MVS 3090 HW, MVS-NGq 相当かどうか
        /// </summary>
        public static bool IsNGMEvoOrNGq(string name)
        {
            // Any other value, including null, returns false.
            if (name == "NGMEVO_$32BIT" ||
                name == "NGQ_$32BIT")
            {
                return true;
            }
            return false;
        }
    }
}
