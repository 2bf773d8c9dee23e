/*
 * UseIOSReview starts false in the constructor and can be changed through its setter.
 */
namespace PaperPlaneTools {
    public class RateBoxSettings {
        public RateBoxSettings() {
            this.UseIOSReview = false;
        }
        public bool UseIOSReview { get; set; }
    }
}
