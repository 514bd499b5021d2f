/*
 * Entry point; Main ignores its arguments and returns at once.
 */
namespace WMS
{
  class Program
  {
    static void Main(string[] args)
    {
    }
  }
}
