/*
 * Event arguments carrying an integer event type and any extra values passed with it.
 */
using System;

namespace com.branevia.events
{
  public class BaseEvent : EventArgs
  {
    public int type;
    public object[] param;
    
    public BaseEvent(int p_type, params object[] p_args)
    {
      type = p_type;
      param = p_args;
    }
  }
}
