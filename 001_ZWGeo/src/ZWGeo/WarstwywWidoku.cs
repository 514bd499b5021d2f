/*
 * Keeps, for each numbered view, a set of layer names and writes the whole state to a LISP symbol
 * in the active drawing. AddLayer and RemoveLayer keep ileObiektow equal to the size of the array
 * that InsertToLisp will need. InsertToLisp then writes views 1 to 8 as nested lists: a view
 * number, a state text or nil, and the layer names. stworzPusta writes the same structure with
 * every state set to nil.
 */
using System;
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo
{
    public class WarstwywWidoku
    {
        /// <summary>
        /// Running count of TypedValue slots for InsertToLisp. Every add and remove that changes a
        /// set must change it too.
        /// </summary>
        int ileObiektow = 50;
        Dictionary<int, HashSet<string>> data = new Dictionary<int, HashSet<string>>(); //id, list<layername>

        public void AddLayer(int id, string layer)
        {
            if (data.ContainsKey(id) == false)
                data[id] = new HashSet<string>();
            // A layer already listed for the id adds no entry.
            if (data[id].Add(layer))
                ileObiektow++;
        }

        public void RemoveLayer(int id, string layer) 
        {
            // The count goes down only for a layer that was listed.
            if (data.ContainsKey(id) == true && data[id].Remove(layer))
            {
                ileObiektow--;
            }
        }

        /// <summary>
        /// Subtracts the caller's count without looking at how many layers the id really had. The
        /// caller must pass the size of that id's set, or the later array length will not match.
        /// </summary>
        public void RemoveAllLayers(int id, int ile)
        {
            if (data.ContainsKey(id) == true)
            {
                data.Remove(id);
            }
           ileObiektow-=ile;
        }

        /// <summary>
        /// Returns a copy, so a caller changing the list does not change the stored set. An unknown
        /// id gives an empty list.
        /// </summary>
        public System.Collections.Generic.List<string> ReturnListofLayers(int id)
        {
            if (data.ContainsKey(id) == true)
            {
               return new List<string>( data[id]);
            }

            return new List<string>();

        }


        /// <summary>
        /// Eight null Text values make InsertToLisp write nil as the state of each of the eight
        /// views.
        /// </summary>
        public void stworzPusta()
        {
            TypedValue[] empty = new TypedValue[8];
            for (int i = 0; i < 8; ++i)
            {
                empty[i] = new TypedValue((int)LispDataType.Text, null);
            }

            InsertToLisp(empty);

        }

        /// <summary>
        /// zapisuje koncowy stan listy layerow, po zakonczeniu dzialania polecenia.
        /// </summary>
        public void InsertToLisp(TypedValue[] stany)
        {

            // Each view needs six tokens plus one per layer, and two more wrap the whole list;
            // for eight views that is the 50 reserved plus the layers counted in ileObiektow.
            TypedValue[] result = new TypedValue[ileObiektow];


            int size = 0;
            result.SetValue(new TypedValue((int)LispDataType.ListBegin), 0);
            size++;

            // Only ids 1 to 8 are written. Layers stored under any other id are left out of the
            // symbol.
            for (int i = 1; i <= 8; i++)
            {
                List<string> lista = ReturnListofLayers(i);

                result.SetValue(new TypedValue((int)LispDataType.ListBegin), size);
                size++;

                result.SetValue(new TypedValue((int)LispDataType.Int16, i), size);
                size++;

                if (stany[i - 1].Value != null)
                {
                    result.SetValue(new TypedValue((int)LispDataType.Text, stany[i - 1].Value), size);
                    size++;
                }
                else
                {
                    result.SetValue(new TypedValue((int)LispDataType.Nil), size);
                    size++;
                }

                result.SetValue(new TypedValue((int)LispDataType.ListBegin), size);
                size++;

                foreach (string layername in lista)
                {

                    result.SetValue(new TypedValue((int)LispDataType.Text, layername), size);
                    size++;

                }



                result.SetValue(new TypedValue((int)LispDataType.ListEnd), size);
                size++;


                result.SetValue(new TypedValue((int)LispDataType.ListEnd), size);
                size++;
            }


            result.SetValue(new TypedValue((int)LispDataType.ListEnd), size);
            // Stores the finished list in the active document's LISP symbol *ZWGEO:Switch_mem*,
            // replacing any earlier value.
            Application.DocumentManager.MdiActiveDocument.SetLispSymbol("*ZWGEO:Switch_mem*", result);

        }




    }
}
