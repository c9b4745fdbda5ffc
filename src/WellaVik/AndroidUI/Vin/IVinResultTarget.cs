/*
 * Declares a single method through which implementers receive a string result.
 */
namespace WellaVik.AndroidUI.Vin {
    public interface IVinResultTarget {
        void OnVinParceResult(string result);
    }
}
