/*
 * Subclasses SpinResultList with pass-through constructors, taking either JSON data or an existing
 * result list with a respin count.
 */
using System.Collections.Generic;
using LitJson;

namespace TalviVan.liondance {
    public class LionDanceSpinResultList : SpinResultList {
        public LionDanceSpinResultList(JsonData data) : base(data) {
        }

        public LionDanceSpinResultList(List<SpinResult> spinResultList, int respinCount) : base(spinResultList, respinCount) {
        }
    }
}
