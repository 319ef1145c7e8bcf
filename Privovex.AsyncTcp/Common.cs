/*
 * Joins three byte arrays into one new array, in argument order.
 */
using System;

namespace Privovex.AsyncTcp
{
   public  class Common
    {
       public static byte[] ConcatArray(byte[] array1, byte[] array2,byte[] array3)
       {
           int arrayLength = array1.Length + array2.Length + array3.Length;
           byte[] arrayReturn = new byte[arrayLength];
           Array.Copy(array1, arrayReturn, array1.Length);
           // Offsets follow the earlier lengths: lengths 2, 3 and 4 land at 0, 2 and 5.
           Array.Copy(array2, 0, arrayReturn, array1.Length, array2.Length);
           Array.Copy(array3, 0, arrayReturn, array1.Length + array2.Length, array3.Length);
           return arrayReturn;
       }
    }
}
