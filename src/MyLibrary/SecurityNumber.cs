/*
 * Holds an integer as per-digit strings, each digit scaled by a random factor; setInt must run
 * before getInt, which divides the factor back out and rejoins the digits.
 */
using UnityEngine;
namespace MyLibrary
{
    public class SecurityNumber
    {
        private string[] _SecurityInt;          //數字陣列
        /// <summary>
        /// Set to a new value from 1 to 99 on every setInt and shared with getInt.
        /// </summary>
        private int iSecurityCode = 1;          //亂數係數
        //建構子：做處裡時的初始化工作
        public SecurityNumber()
        {
        }
        #region method
        /// <summary>
        /// 傳入正整數並加以加密
        /// </summary>
        /// <param name="x">傳入值</param>
        public void setInt(int x)
        {
            iSecurityCode = UnityEngine.Random.Range(1, 100);               //產生1~99的亂數
            string inputInt = string.Empty + x;                             //轉換為字串
            _SecurityInt = new string[inputInt.Length];                     //初始化陣列
            for (int i = 0; i < _SecurityInt.Length; i++)                   //依序計算每一位數的數值
            {
                // Example: x=305 with factor 7 gives {"21","0","35"}; a negative x fails here
                // because int.Parse cannot read the '-' sign.
                _SecurityInt[i] = string.Empty + iSecurityCode * int.Parse(string.Empty + inputInt[i]);
            }
        }
        /// <summary>
        /// 回傳解密後的數值
        /// </summary>
        /// <returns></returns>
        public int getInt()
        {
            string result = string.Empty;                                   //存放值
            for (int i = 0; i < _SecurityInt.Length; i++)                   //迴圈與setInt中的剛好相反
            {
                // The division is exact because each entry is a multiple of the factor, so 21/7
                // gives back the digit 3.
                result += string.Empty + int.Parse(_SecurityInt[i])/iSecurityCode;
            }
            return int.Parse(result);                                       //回傳解密值
        }
        #endregion
    }
}
