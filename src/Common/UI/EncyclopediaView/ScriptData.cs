/*
 * Plain record pairing a script name and value name with a type name and a boxed value.
 */
using UnityEngine;
public struct ScriptData
{
    public string scriptName;
    public string valueName;
    public string data_Type;
    public object value;
}
