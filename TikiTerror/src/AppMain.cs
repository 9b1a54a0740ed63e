/*
 * Entry point: builds the core from the command-line arguments, runs it, then disposes it.
 */
using TikiTerror.Core;

namespace TikiTerror {
    public class AppMain {
        public static void Main(string[] args) {
            using(var c = new TikiTerrorCore(args)) {
                c.Run();
            };
        }
    }
}
