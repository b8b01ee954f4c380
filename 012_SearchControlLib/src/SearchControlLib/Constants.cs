/*
 * Declares an empty internal class in the library namespace.
 */
namespace SearchControlLib {
    class Constants {
    }
}
