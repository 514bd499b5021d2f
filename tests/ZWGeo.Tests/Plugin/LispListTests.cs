/*
 * Fills a WarstwywWidoku with layers for several view numbers, removes some of them, and checks
 * the nested list it writes to the *ZWGEO:Switch_mem* Lisp symbol. That list holds one sublist per
 * view, 1 to 8, with the view number, its state and its layer names.
 */
using System.Linq;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests.Plugin
{
    public class LispListTests
    {
        [Fact]
        public void ViewLayers_AreWrittenToTheSwitchMemSymbol_AsOneListPerView()
        {
            using (new Drawing())
            {
                var views = new WarstwywWidoku();
                views.AddLayer(1, "Budynki");
                views.AddLayer(1, "Drogi");
                views.AddLayer(1, "Drogi");
                views.AddLayer(3, "Rzeki");
                views.AddLayer(2, "Stare");
                views.RemoveAllLayers(2, 1);
                views.RemoveLayer(1, "Budynki");
                Assert.Equal(new[] { "Drogi" }, views.ReturnListofLayers(1));

                // Eight states, one per view: view 3 gets the text "on", and the null texts are
                // written as nil.
                var states = Enumerable.Range(1, 8).Select(i => new TypedValue((int)LispDataType.Text, i == 3 ? "on" : null)).ToArray();
                views.InsertToLisp(states);

                TypedValue[] list = ZWLibrary.Lisp.getValue("*ZWGEO:Switch_mem*").AsArray();
                string Token(TypedValue v) => v.TypeCode == (short)LispDataType.ListBegin ? "(" : v.TypeCode == (short)LispDataType.ListEnd ? ")"
                    : v.TypeCode == (short)LispDataType.Nil ? "nil" : v.Value.ToString();
                // Each view takes six items plus one per layer, and the outer list adds two more:
                // 8 × 6 + 2 layers + 2 = 52.
                string written = string.Join(" ", list.Select(Token));

                // A layer added twice reserves no entry, so none is left unwritten.
                Assert.Equal(52, list.Length);
                Assert.Equal("( ( 1 nil ( Drogi ) ) ( 2 nil ( ) ) ( 3 on ( Rzeki ) ) ( 4 nil ( ) ) ( 5 nil ( ) ) ( 6 nil ( ) ) ( 7 nil ( ) ) ( 8 nil ( ) ) )", written);
            }
        }
    }
}
