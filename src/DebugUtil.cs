 /*
  * Singleton holding Debug overloads that take a class name or message and up to three values;
  * every overload body is empty, so calls do nothing.
  */
 using UnityEngine;
 
public class DebugUtil : Singleton<DebugUtil>
{
    #region 메소드
    public void Debug(string szClass, string szString)
     {
     }
 
     public void Debug(string szString)
     {
     }
 
     public void Debug(string szClass, string value1, string value2)
     {
     }
 
     public void Debug(string szClass, string value1, string value2, string value3)
     {
    }
    #endregion
}
