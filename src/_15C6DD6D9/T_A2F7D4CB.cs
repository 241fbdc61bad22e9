/*
 * Declares a class adding no members to its base T_7203ACD9.
 */
using _15C6DD6D9._14FDF87F1;

namespace _15C6DD6D9
{
    public class T_A2F7D4CB : T_7203ACD9
    {
    }
}
