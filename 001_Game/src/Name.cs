/*
 * Random name generator fed by a table of name fragments. After the base load, FillData sorts the
 * non-empty cells of every row into separate pools, and GetName then draws from those pools. Two
 * of the three switch outcomes return a two-character name, and the third joins a one-character
 * boy name with a one-character girl name.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class Name_TableItem : _TableItem
    {
        public int id = 0;                                //只是id
        public string surname;                  //姓 100个
        public string boy_name1;                //男生两字名 800个
        public string boy_name2;                //男生一字名 50个
        public string girl_name1;               //女生两字名 800个
        public string girl_name2;               //女生一字名 50个

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "surname", "surname");
            fields.addField(this, "boy_name1", "boy_name1");
            fields.addField(this, "boy_name2", "boy_name2");
            fields.addField(this, "girl_name1", "girl_name1");
            fields.addField(this, "girl_name2", "girl_name2");
        }

    }

    public class Name_Table : _Table<Name_TableItem>
    {
        public Name_Table() : base(new Dictionary<int, Name_TableItem>())
        {

        }

        /// <summary>
        /// Pools filled by FillData and read by GetName; two_name_list mixes the boy and girl
        /// two-character names into one pool.
        /// </summary>
        List<string> surname_list = new List<string>();
        List<string> two_name_list = new List<string>();
        List<string> one_boy_name_list = new List<string>();
        List<string> one_girl_name_list = new List<string>();

        /// <summary>
        /// Relies on FillData having filled the pools. Case values 0 and 1 both take one entry from
        /// two_name_list, and 2 concatenates one entry from one_boy_name_list with one from
        /// one_girl_name_list, so picking "A" and "B" gives "AB". Any other value falls through and
        /// returns the empty string.
        /// </summary>
        public string GetName()
        {
            string name = string.Empty;
            switch (BaseRandom.Next(0, 3))
            {
                case 0://两字名
                case 1://两字名
                    name += two_name_list[BaseRandom.Next(0, two_name_list.Count)];
                    break;
                case 2://一加一
                    name += one_boy_name_list[BaseRandom.Next(0, one_boy_name_list.Count)];
                    name += one_girl_name_list[BaseRandom.Next(0, one_girl_name_list.Count)];
                    break;
            }
            return name;
        }

        /// <summary>
        /// Calls base.FillData so that items holds the loaded rows, then scans every row. Null or
        /// empty cells are skipped, so a column with fewer entries than the others adds no blank
        /// names to its pool. Returns true whatever the base call returned.
        /// </summary>
        protected override bool FillData()
        {
            base.FillData();
            foreach (var item in items)
            {
                if (!string.IsNullOrEmpty(item.surname))
                {
                    surname_list.Add(item.surname);
                }
                if (!string.IsNullOrEmpty(item.boy_name1))
                {
                    two_name_list.Add(item.boy_name1);
                }
                if (!string.IsNullOrEmpty(item.girl_name1))
                {
                    two_name_list.Add(item.girl_name1);
                }
                if (!string.IsNullOrEmpty(item.boy_name2))
                {
                    one_boy_name_list.Add(item.boy_name2);
                }
                if (!string.IsNullOrEmpty(item.girl_name2))
                {
                    one_girl_name_list.Add(item.girl_name2);
                }
            }
            return true;
        }
    }
}
