/*
 * Declares a Language enum with two values, GERMAN and ENGLISH.
 */
namespace Data {
    public enum Language
    {
        GERMAN,
        ENGLISH
    } 
}
