/*
 * Levels of paying user, from non-paying to large-payment users.
 */
using UnityEngine;

namespace Together {
    //Types and numeration

    public enum TGPayingUser {
        TGNonPayingUser,
        TGSmallPaymentUser,
        TGMediumPaymentUser,
        TGLargePaymentUser
    }
}
