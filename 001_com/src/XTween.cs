/*
 * Subclass of ByteTween declaring from and to methods that take a target, a duration and options;
 * from switches on each option value's runtime type name.
 */
using UnityEngine;
using System.Collections.Generic;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

class XTween : ByteTween
{
    public void from(object obj, float duration, Dictionary<string, object> options)
    {
        foreach (string key in options.Keys)
        {
            switch (options[key].GetType().ToString())
            {
                case "float":
                    break;
                case "int":
                    break;
            }
        }
    }
    
    public void to(object obj, float duration, object options)
    {
        
    }
}
