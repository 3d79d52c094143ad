/*
 * Stores one Action through GetDelegate and runs it on CallDelegate; calling before storing throws
 * NullReferenceException.
 */
namespace GALDERO.Observatory {
    public class UsesDelegates {
        private Action action;

        public void GetDelegate(Action action) {
            this.action = action;
        }
        public void CallDelegate() {
            this.action.Invoke();
        }
    }
}
