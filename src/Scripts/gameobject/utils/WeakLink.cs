/*
 * Property attribute storing a type, UnityEngine.Object when none or null is given.
 */
using UnityEngine;
using System;

public class WeakLink : PropertyAttribute{

    public Type m_TypeOfAttribute;

    public WeakLink(Type type = null){
        m_TypeOfAttribute = type;

        if(m_TypeOfAttribute == null){
            m_TypeOfAttribute = typeof(UnityEngine.Object);
        }
    }
}
