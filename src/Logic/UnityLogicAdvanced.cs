/*
 * Logic node that, while Active, routes each Do call to a handler chosen by the text of its first
 * argument before the first underscore. Subclasses override End, Button, Response, Socket or Mod.
 */
using System;

namespace Logic
{
    public class UnityLogicAdvanced : UnityLogicBase
    {
        public LogicControllerAdvancedBase ParentAdvanced
        {
            // Throws InvalidCastException if the parent is a different controller type.
            get { return (LogicControllerAdvancedBase)Parent; }
        }

        public virtual void End(params object[] args)
        {
        }

        public virtual void Button(params object[] args)
        {
        }

        public virtual void Mod(params object[] args)
        {
        }

        public virtual void Response(params object[] args)
        {
        }

        public virtual void Socket(params object[] args)
        {
        }
        
        public override void Do(params object[] args)
        {
            if (Active) DoParsing(args);
        }

        void DoParsing(object[] args)
        {
            // For example, "button_play" and "button" both go to Button, while "pause_on" falls
            // through to Mod; args[0] must not be null.
            switch(args[0].ToString().Split('_')[0])
            {
                case "button":
                    Button(args);
                    break;
                case "end":
                    End(args);
                    break;
                case "response":
                    Response(args);
                    break;
                case "socket":
                    Socket(args);
                    break;
                default:
                    Mod(args);
                    break;
            }
        }
    }
}
