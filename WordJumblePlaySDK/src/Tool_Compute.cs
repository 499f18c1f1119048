/*
 * Static helpers for randomness, geometry, angles, integer math and time offsets; RandomArray
 * supplies the shuffled deal for the jumble play code. Every random helper calls InitRandom first
 * and then draws from one shared System.Random created on first use. The other helpers keep no
 * state apart from the degree factor that Rad2Deg caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Object =UnityEngine.Object;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    public class Tool_Compute
    {
        private static System.Random tempRandom;

        private static float Rad2DegValue;

        private static void InitRandom()
        {
            if (tempRandom == null)
            {
                // Seeded with the millisecond part of the current time, a value from 0 to 999.
                tempRandom = new System.Random(DateTime.Now.Millisecond);
            }
        }

        /// <summary>
        /// 比较两个字符串，取int型数据，大的更大
        /// </summary>
        public static int CompareString(string str0, string str1)
        {
            // Orders the two strings by the ints Tool_String.GetInt gives for them and returns 1,
            // 0 or -1, in the manner of a comparer.
            int a = Tool_String.GetInt(str0);
            int b = Tool_String.GetInt(str1);
            if (a > b)
            {
                return 1;
            }
            else if (a == b)
            {
                return 0;
            }

            return -1;
        }


        /// <summary>
        /// 传过来一个Float数组，返回的是乘积
        /// </summary>
        public static float MulArrayData(List<float> array)
        {
            // Starts at 1, so an empty list gives 1.
            float result = 1;
            for (int i = 0, length = array.Count; i < length; i++)
            {
                result *= array[i];
            }

            return result;
        }

        /// <summary>
        /// 取得两组点的距离的实际值
        /// </summary>
        public static float PointLength(Vector3 point1, Vector3 point2)
        {
            double result = 0;
            // Only x and y count: (0,0,5) to (3,4,0) gives 5.
            result = Math.Sqrt(Math.Pow(point1.x - point2.x, 2) + Math.Pow(point1.y - point2.y, 2));
            return (float) result;
        }


        public static bool RandomToProbability(float probability)
        {
            InitRandom();
            // Next(0, 100) yields 0 to 99, so result runs from 0.00 to 0.99: a probability of 0 or
            // less never succeeds, and 1 always does.
            float result = 0.01f * tempRandom.Next(0, 100);
            if (result < probability)
            {
                return true;
            }

            return false;
        }

        // 随机打乱且返回一个List
        public static List<T> RandomArray<T>(List<T> array)
        {
            InitRandom();
            // Draws from a copy, so the caller's list stays as it was.
            array = new List<T>(array);
            List<T> result = new List<T>();
            // Each pass moves one random remaining element across, so every element appears
            // exactly once.
            while (array.Count > 0)
            {
                int index = tempRandom.Next(0, array.Count);
                result.Add(array[index]);
                array.RemoveAt(index);
            }

            return result;
        }

        public static T GetRandomValue<T>(List<T> unUsedArray)
        {
            // Null or empty input returns default(T) without touching the random source.
            if (unUsedArray == null || unUsedArray.Count == 0)
            {
                return default(T);
            }

            InitRandom();
            int tempIndex = tempRandom.Next(0, unUsedArray.Count);

            return unUsedArray[tempIndex];
        }


        public static int GetRandom(int min, int max)
        {
            InitRandom();
            // max is exclusive, as in System.Random.Next; min equal to max returns min, and min
            // above max throws ArgumentOutOfRangeException.
            return tempRandom.Next(min, max);
        }

        public static Vector3Int GetRandomValue(List<Vector3Int> unUsedArray)
        {
            if (unUsedArray == null || unUsedArray.Count == 0)
            {
                // (-1,-1,-1) marks that nothing could be picked.
                return Vector3Int.one * -1;
            }

            InitRandom();
            int tempIndex = tempRandom.Next(0, unUsedArray.Count);

            return unUsedArray[tempIndex];
        }

        public static Vector3Int GetRandomValue(List<List<Vector3Int>> unUsedArray, int targetPosZ)
        {
            if (unUsedArray == null || unUsedArray.Count == 0)
            {
                return Vector3Int.one * -1;
            }

            // The pick comes from the inner list at targetPosZ; an index past the end or an empty
            // inner list gives the same (-1,-1,-1).
            if (targetPosZ >= unUsedArray.Count || unUsedArray[targetPosZ].Count == 0)
            {
                return Vector3Int.one * -1;
            }

            InitRandom();
            int tempIndex = tempRandom.Next(0, unUsedArray[targetPosZ].Count);

            return unUsedArray[targetPosZ][tempIndex];
        }

        public static Vector3Int GetRandomValue(List<Vector3Int> unUsedArray, int minZ, int maxZ)
        {
            if (unUsedArray == null || unUsedArray.Count == 0)
            {
                return Vector3Int.one * -1;
            }

            InitRandom();

            // 瞎猜一波该位置的可用阶级

            int tempIndex = tempRandom.Next(0, unUsedArray.Count);
            Vector3Int result = Vector3Int.one * -1;
            // One random entry is picked, then z runs from minZ to maxZ with that entry's x and y,
            // stopping at the first combination in the list. Example: entry (2,3,7), a list also
            // holding (2,3,5), minZ 4 and maxZ 6 tries (2,3,4) and then returns (2,3,5). If none
            // matches, the last tried (x, y, maxZ) comes back, and minZ above maxZ gives
            // (-1,-1,-1).
            for (int i = minZ, length = maxZ + 1; i < length; i++)
            {
                Vector3Int tempV = unUsedArray[tempIndex];
                result = new Vector3Int(tempV.x, unUsedArray[tempIndex].y, i);
                if (unUsedArray.Contains(result))
                {
                    // 如果正常找到了，退出即可
                    break;
                }
            }

            return result;
        }

        public static bool AnimatorOwnState(UnityEngine.Animator tempAnimator, string stateName)
        {
            // Compares stateName with the controller's animation clip names; a null animator or
            // controller gives false.
            if (tempAnimator != null && tempAnimator.runtimeAnimatorController != null)
            {
                for (int i = 0, length = tempAnimator.runtimeAnimatorController.animationClips.Length; i < length; i++)
                {
                    if (tempAnimator.runtimeAnimatorController.animationClips[i].name == stateName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Lerp转换动画进度
        /// </summary>
        /// <param name="begin">step-0</param>
        /// <param name="end">step-1</param>
        /// <param name="value">step-current</param>
        /// <returns></returns>
        public static float Lerp(float begin, float end, float value)
        {
            // value is not clamped: 10 to 20 at 0.25 gives 12.5, and at 1.5 gives 25.
            return begin + (end - begin) * value;
        }

        private static float Rad2Deg
        {
            get
            {
                // Zero means not yet computed; the factor is 360 / 2π, about 57.2958.
                if (Rad2DegValue == 0)
                {
                    Rad2DegValue = 360 / (float) (Math.PI * 2);
                }

                return Rad2DegValue;
            }
        }

        /// <summary>
        /// 让角度永远在0～360°内
        /// </summary>
        public static float MakeAnglesTo360(float now)
        {
            // % keeps the sign of now, so 360 is added before the second %: -400 gives 320 and
            // -0.5 gives 359.5.
            return (now % 360 + 360) % 360;
        }

        /// <summary>
        /// 让角度永远在-180～180°内
        /// </summary>
        public static float MakeAnglesTo180(float now)
        {
            // Wraps now + 180 into 0-360 and shifts it back, so 10 stays 10 and 190 gives -170.
            return MakeAnglesTo360(now + 180) - 180;
        }

        private int LeastCommonMultiple(List<int> targetArray)
        {
            // Folds the list pairwise: 4, 6, 10 gives lcm(4,6) = 12, then lcm(12,10) = 60; an
            // empty list gives 1 and a single entry gives itself.
            int result = 1;
            List<int> newList = new List<int>();
            for (int i = 0, length = targetArray.Count; i < length; i++)
            {
                newList.Add(targetArray[i]);
            }

            if (newList.Count >= 2)
            {
                for (int i = 1, length = newList.Count; i < length; i++)
                {
                    if (i == 1)
                    {
                        result = LeastCommonMultiple(newList[0], newList[1]);
                    }
                    else
                    {
                        result = LeastCommonMultiple(result, newList[i]);
                    }
                }
            }
            else if (newList.Count == 1)
            {
                result = newList[0];
            }

            return result;
        }


        /// <summary>
        /// 获取两个数的最大公倍数
        /// </summary>
        /// <returns>The least common multiple.</returns>
        /// <param name="num1">Number1.</param>
        /// <param name="num2">Number2.</param>
        private int LeastCommonMultiple(int num1, int num2)
        {
            // The product is formed in int before the division, so 4 and 6 give 24 / 2 = 12, and a
            // product past int range wraps before it is divided.
            int result = num1 * num2;
            result /= GreatestCommonDivisor(num1, num2);
            return result;
        }

        /// <summary>
        /// 获取两个数的最小公约数
        /// </summary>
        /// <returns>The greatest common divisor.</returns>
        /// <param name="num1">Number1.</param>
        /// <param name="num2">Number2.</param>
        private int GreatestCommonDivisor(int num1, int num2)
        {
            // Euclid's method works in either order: 12 and 18 first swap to 18 and 12, then
            // become 12 and 6, ending at 6. A zero num2 throws DivideByZeroException.
            int result = num1 % num2; //大的数除以小的数，取余数
            while (result != 0)
            {
                num1 = num2; //否则，大的数替换为小的数
                num2 = result; //小的数等于上次计算的余数，重复该步骤
                result = num1 % num2;
            }

            result = num2; //余数=0（即小的数能整除大的数），则小数即为两数最小公约数

            return result;
        }

        /// <summary>
        /// 判断目标点是否在多边形内
        /// </summary>
        /// <param name="vertxList">顶点表P0-N</param>
        /// <param name="targetPoint">目标点</param>
        /// <returns></returns>
        public static bool CheckRound(List<Vector3> vertxList, Vector3 targetPoint)
        {
            bool result = false;
            List<float> vertx = new List<float>();
            List<float> verty = new List<float>();

            // Only x and y are used, so the polygon is tested in the XY plane.
            for (int i = 0; i < vertxList.Count; i++)
            {
                vertx.Add(vertxList[i].x);
                verty.Add(vertxList[i].y);
            }

            if (pnpoly(vertxList.Count, vertx, verty, targetPoint.x, targetPoint.y) != 0)
            {
                result = true;
            }

            return result;
        }

        private static int pnpoly(int nvert, List<float> vertx,
            List<float> verty, float testx, float testy)
        {
            int i, j, c = 0;

            // Each pass takes the edge from vertex j to vertex i, starting with the closing edge
            // from the last vertex to the first, and flips c when a ray from the test point toward
            // +x crosses it; an odd count means inside. For the unit square and (0.5,0.5) only the
            // right edge is crossed, so c ends at 1.
            for (i = 0, j = nvert - 1; i < nvert; j = i++)
            {
                // The straddle test runs first, so horizontal edges never reach the division by
                // verty[j] - verty[i].
                if (((verty[i] > testy) != (verty[j] > testy)) &&
                    (testx < (vertx[j] - vertx[i]) * (testy - verty[i]) / (verty[j] - verty[i]) + vertx[i]))
                {
                    c = (c == 0 ? 1 : 0);
                }
            }

            return c;
        }

        public static double GetMillisecondsFromTime(DateTime TheNormalTime)
        {
            // Positive when TheNormalTime lies in the past.
            return (DateTime.Now - TheNormalTime).TotalMilliseconds;
        }

        public static double GetMillisecondsFromTime(DateTime TheNormalTime, DateTime temp)
        {
            return (temp - TheNormalTime).TotalMilliseconds;
        }

        public static DateTime SetTimeFromMilliseconds(DateTime TheNormalTime, double tempMilliseconds)
        {
            // Inverse of GetMillisecondsFromTime: the base time plus the offset.
            return TheNormalTime.AddMilliseconds(tempMilliseconds);
        }

        // 获取一个string的根据毫秒值，转换成该时间
        public static DateTime SetTimeFromMilliseconds(DateTime TheNormalTime, string tempMilliseconds)
        {
            // The offset is the double Tool_String.GetDouble reads from the string.
            return TheNormalTime.AddMilliseconds(Tool_String.GetDouble(tempMilliseconds));
        }

        public static DateTime SetTimeFromMilliseconds(DateTime TheNormalTime, Hashtable data, string tempMilliseconds)
        {
            // The offset is the double Tool_String.GetDouble gives for the table and key.
            return TheNormalTime.AddMilliseconds(Tool_String.GetDouble(data,tempMilliseconds));
        }
    }
}
