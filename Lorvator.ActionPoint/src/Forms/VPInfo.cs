/*
 * Wraps a SessionKey by copying its fields and adds a display label that joins the key with a
 * description chosen by its type.
 */
using System;
using System.Collections.Generic;
using Interact.WebServices.VirtualPresentation;

namespace Lorvator.ActionPoint.Forms{
    public class VPInfo:SessionKey{
        /// <summary>
        /// Only these five members are copied from the original.
        /// </summary>
        public VPInfo(SessionKey original){
            this.ClassName = original.ClassName;
            this.ExpireDate = original.ExpireDate;
            this.ID = original.ID;
            this.Key = original.Key;
            this.Type = original.Type;
        }
        public string Info{
            get{
                string info = this.Key + " : ";
                // Matching is exact and case-sensitive; key ABC with type ANONYMOUS yields "ABC :
                // Anonymous", and any unmatched type shows ClassName.
                if (this.Type == "ANONYMOUS")
                    info += "Anonymous";
                else if (this.Type == "SELFFORMED")
                    info += "Self-Forming List";
                else
                    info += ClassName;
                return info;
            }
        }
    }
}
