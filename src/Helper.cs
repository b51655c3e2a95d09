/*
 * Static utilities shared across the game. They cover angle and vector math, random points and
 * directions kept inside the GameConstants field size, and a recursive tag search through a
 * transform hierarchy. They also parse comma-separated strings and provide enum helpers, index
 * clamping and weighted random selection. Parsing works in two stages: the ReadDataFromString
 * methods split on the shared separator field and pass the pieces to the matching Convert method.
 * RandomDistrib expects NormalizeChanceValue to run on a list before GetRNDIndex draws from it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static class Helper
{
    /// <summary>
    /// Adds one full turn only to negative angles, so -90 becomes 270. Values of zero or more pass
    /// through unchanged, including those above 360, and anything below -360 stays negative.
    /// </summary>
    public static float NormalizeAngle(float angle)
    {
        return angle < 0 ? angle + 360f : angle;
    }

    public static T FindComponentInChildWithTag<T>(Transform parent, string tag) where T : Component
    {
        GameObject foundObject = GetChildObjectWithTag(parent, tag);

        if (foundObject == null)
        {
            return null;
        }

        return foundObject.GetComponent<T>();
    }

    /// <summary>
    /// Depth-first search that checks each child before that child's descendants and visits
    /// siblings in index order, so the first match in that order wins. The parent itself is never
    /// tested, and null is returned when nothing matches.
    /// </summary>
    public static GameObject GetChildObjectWithTag(Transform parent, string _tag)
    {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);

                if (child.tag == _tag)
                {
                    return child.gameObject;
                }

                if (child.childCount > 0)
                {
                    GameObject tmpFoundObject = GetChildObjectWithTag(child, _tag);
                    // The recursive call returns either a match or null, so a null result lets the
                    // loop go on to the next sibling.
                    if (tmpFoundObject != null && tmpFoundObject.tag == _tag)
                    {
                        return tmpFoundObject;
                    }
                }
            }

        return null;
    }

    public static Vector3 GetRandomPointOnGameField(float y = 0)
    {
        // The range is centred on the origin, so a field width of 20 gives an x between -10 and
        // 10. The caller chooses the height through y.
        Vector3 point = new Vector3(	UnityEngine.Random.Range(-GameConstants.fieldWidth/2, GameConstants.fieldWidth/2),
            y, 
            UnityEngine.Random.Range(-GameConstants.fieldHeight/2, GameConstants.fieldHeight/2));
        
        return point;
    }

    /// <summary>
    /// Keeps drawing random horizontal unit vectors until a 10-unit step from the object's local
    /// position stays within half the field width and half the field height.
    /// </summary>
    public static Vector3 GetRandomDirection(Transform objTransfrom)
    {
        Vector3 direction;
        int numberOfAttempts = 0;
        do
        {
            Vector3 randomPos = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f));
            direction = randomPos.normalized;
            ++numberOfAttempts;
            // After 150 rejected draws it logs an error and returns the negated, normalized
            // horizontal position, which points back toward the origin. For an object sitting at
            // the origin that vector is zero.
            if (numberOfAttempts > 150)
            {
                direction = Vector3.zero - new Vector3(objTransfrom.localPosition.x, 0, objTransfrom.localPosition.z).normalized;
                numberOfAttempts = 0;
                Debug.LogError("[!] Random direction more 150 calls");
                return direction;
            }
        } while (Mathf.Abs(objTransfrom.localPosition.x + direction.x * 10) > GameConstants.fieldWidth/2 ||
                 Mathf.Abs(objTransfrom.localPosition.z + direction.z * 10) > GameConstants.fieldHeight/2);

        numberOfAttempts = 0;
        return direction;
    }

    /// <summary>
    /// Counterclockwise rotation in 2D. For example, (1, 0) rotated by 90 degrees gives about (0,
    /// 1), with small floating-point error.
    /// </summary>
    public static Vector2 RotateDirectionVector(Vector2 point, float angleDegrees)
    {
        angleDegrees *= Mathf.Deg2Rad;

        Vector2 returnVector;
            returnVector.x = point.x * Mathf.Cos(angleDegrees) - point.y * Mathf.Sin(angleDegrees);
            returnVector.y = point.x * Mathf.Sin(angleDegrees) + point.y * Mathf.Cos(angleDegrees);

        return returnVector;
    }

    /// <summary>
    /// The output array is sized before parsing starts. On failure the caller still gets the values
    /// parsed so far, with zeros after them. Parsing uses the current culture, unlike the float
    /// version, and a null array throws before the try block is reached.
    /// </summary>
    public static bool ConvertStringArrayToIntArray(string [] input, out int[] output)
    {
        output = new int[input.Length];
        
        try
        {
            for (int i = 0; i < input.Length; i++)
            {
                int value = Int32.MinValue;

                if (Int32.TryParse(input[i], out value))
                {
                    output[i] = value;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }
    
    /// <summary>
    /// Parses with the invariant culture, so the data's period decimals read the same on every
    /// device; returns false at the first failure.
    /// </summary>
    public static bool ConvertStringArrayToFloatArray(string [] input, out float[] output)
    {
        output = new float[input.Length];
        
        try
        {
            for (int i = 0; i < input.Length; i++)
            {
                float value = Single.MinValue;
                
                if (Single.TryParse(input[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                {
                    output[i] = value;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Shared delimiter for both ReadDataFromString methods, so changing it affects every caller.
    /// </summary>
    public static char separator = ',';

    public static Vector3 GenerateDirectionFromPosition(Vector3 startPosition, Vector3 endPosition)
    {
        return (endPosition - startPosition).normalized;
    }

    /// <summary>
    /// The success flag is ignored. "1,x,3" yields {1, 0, 0}: the failing entry and everything
    /// after it stay zero, and a trailing comma leaves the last slot at zero.
    /// </summary>
    public static int[] ReadDataFromStringToInt(string stringData)
    {
        int[] intData;
        ConvertStringArrayToIntArray(stringData.Split(separator), out intData);
        return intData;
    }

    /// <summary>
    /// Works like the int version. For example, "1.5,2" gives {1.5, 2}.
    /// </summary>
    public static float[] ReadDataFromStringToFloat(string stringData)
    {
        float[] floatData;
        ConvertStringArrayToFloatArray(stringData.Split(separator), out floatData);
        return floatData;
    }
    
    public static class EnumUtil
    {
        public static List<string> GetStringValues<T>()
        {
            List<string> _EnumValueList = new List<string>();
            foreach(var val in Enum.GetValues(typeof(T)))
                _EnumValueList.Add(val.ToString());
            return _EnumValueList;
        }

        public static int GetCountEnumElements<T>()
        {
            return Enum.GetNames(typeof(T)).Length;
        }

        /// <summary>
        /// Returns the underlying numeric value, which matches the member's position only when the
        /// values run 0, 1, 2 in declaration order.
        /// </summary>
        public static int GetEnumElementIndex(Enum e)
        {
            return Convert.ToInt32(e);
        }

        /// <summary>
        /// Matches names case-sensitively and throws on a name that isn't in the enum.
        /// </summary>
        public static T GetElementFromString<T>(string value)
        {
            return (T) Enum.Parse(typeof(T), value);
        }
    }

    public static class Validation
    {
        /// <summary>
        /// Clamps into 0..arraysize-1. With a size of 5, -3 becomes 0 and 7 becomes 4.
        /// </summary>
        public static int ValidateValue(int value, int arraysize)
        {
            int newValue = value;
            if (value < 0)
            {
                newValue = 0;
            }
            if (value >= arraysize)
            {
                newValue = arraysize - 1;
            }
            return newValue;
        }
    }

    public static class RandomDistrib
    {
        /*
     * Does normalization of probability values (0.1, 0.15, 0.5, 0.25) to the form
     * (0.1, 0.25, 0.75, 1.0), allowing for faster search of index of element with probability above certain value.
     * Input elements should be sorted in ascending order.
    */
        public static List<TableValue> NormalizeChanceValue(List<TableValue> vers)
        {
            // Turns the weights into a cumulative distribution in place and returns the same list.
            // For example, (1, 1, 2) sums to 4 and becomes (0.25, 0.5, 1). The last entry is then
            // forced to exactly 1 to absorb rounding, and an empty list throws at vers[0].
            double s = Sum(vers);
            vers[0].value /= s;
            for (int i = 1; i < vers.Count; i++)
            {
                vers[i].value = vers[i].value / s + vers[i - 1].value;
            }

            vers[vers.Count - 1].value = 1;


            return vers;
        }

        /*
        * Get index of element giving 0 < random value <= 1.
        * This allows to get element by chance, for example: get_RND(a) could return 0 or 1,
        * with 0.05 and 0.95 probability, correspondingly, if a = (0.05, 1).
        */
        public static int GetRNDIndex(List<TableValue> vers)
        {
            // Range(0f,1f) can return 1; if no entry is strictly greater, the loop falls through
            // to the last index, whose value is 1.
            double d = UnityEngine.Random.Range(0f, 1f);


            // Returns the first cumulative value above d. With (0.25, 0.5, 1), a draw of 0.3 picks
            // index 1.
            for (int i = 0; i < vers.Count; i++)
            {
                if (vers[i].value > d)
                {
                    return i;
                }
            }


            return vers.Count - 1;
        }

        private static double Sum(List<TableValue> vers)
        {
            double s = 0;
            foreach (TableValue el in vers)
            {
                s += el.value;
            }

            return s;
        }
    
        /// <summary>
        /// Weighted pick with integer weights: it draws a key from 1 to the total and subtracts
        /// weights in order until the key drops to zero or below. With chances (2, 3), keys 1 and 2
        /// give index 0, and keys 3 to 5 give index 1.
        /// </summary>
        public static int GetRandomElementIndex(List<int> chances)
        {
            int index = 0;
            int maxlvl = 0;
            foreach (var chance in chances)
            {
                maxlvl += chance;
            }

            int key = UnityEngine.Random.Range(1, maxlvl + 1);
            while (key > 0 && index < chances.Count)
            {
                key -= chances[index];
                index++;
            }

            return index - 1;
        }
    }
    
    public static class ListHelp
    {
        public static void ShowDebugMessageFromList<T>(List<T> list)
        {
            foreach (var obj in list)
            {
                Debug.Log(obj);
            }
        } 

        /// <summary>
        /// Compares with each item's Equals, so a null element of a reference type throws.
        /// </summary>
        public static bool IsHasElementInList<T>(List<T> list, T obj)
        {
            if (list.Count > 0)
            {
                foreach (T item in list)
                {
                    if (item.Equals(obj))
                    {
                        return true;
                    }
                }
            }
            else
            {
                return false;
            }
            return false;
        }
    }
}
