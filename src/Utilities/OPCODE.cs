/*
 * Operation codes; DISCOVERY, at 0xA1, is the only one defined.
 */
namespace Rennonor.Utilities
{
    public enum OPCODE
    {
        DISCOVERY = 0xA1,
    }
}
