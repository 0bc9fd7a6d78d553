/*
 * Holds one shared set of book settings parsed from a JSON string, and turns its page entries into
 * a lookup table. instance() creates the single object on first use. initWithJsonString fills the
 * string fields and rebuilds the page list. getMarkHashTable reads that list, so it returns an
 * empty table until a parse has reached the list step. Parsing can also switch
 * GameGlobal.isSpecialMode on as a side effect.
 */
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using System;
using UnityEngine;

/* { "book_id": "0", "model_switching": "1", "page": {"1": "1"}, "prompt_type": "1", "recognition_type": "3", "template_id": "43", "track_mode": "1" } */
public class Book
{
    public string book_id;
    public string template_id;
    public string track_mode;
    public string book_mode;
    public string model_switching;
    public string prompt_type;
    public string recognition_type;
    List<Page> mark_list;
    public string new_book;
    public string exsit_model;
    public string is_full;
    public string isSpecialMode;
    public string progressbar;
    private Book() { }
    /// <summary>
    /// Created on the first instance() call and reused afterwards; the private constructor keeps
    /// other code from making more.
    /// </summary>
    private static Book _instance = null;
    public static Book instance()
    {
        if (_instance == null)
        {
            _instance = new Book();
        }
        return _instance;
    }
    public void initWithJsonString(string jsonString)
    {
        Debug.Log("====jsonString===" + jsonString);
        // If the text is not a JSON object, the cast gives null and the method returns, leaving
        // every field and the page list as they were.
        Dictionary<string, object> jsonContent = Json.Deserialize(jsonString) as Dictionary<string, object>;
        if (jsonContent == null)
            return;
        Debug.Log("========Json========" + jsonString);
        // The list is replaced rather than appended to, so each parse that gets this far drops the
        // pages from the previous call.
        mark_list = new List<Page>();
        book_id = jsonContent.ContainsKey("book_id") ? jsonContent["book_id"].ToString() : null;
        template_id = jsonContent.ContainsKey("template_id") ? jsonContent["template_id"].ToString() : null;
        track_mode = jsonContent.ContainsKey("track_mode") ? jsonContent["track_mode"].ToString() : null;
        book_mode = jsonContent.ContainsKey("book_mode") ? jsonContent["book_mode"].ToString() : null;
        model_switching = jsonContent.ContainsKey("model_switching") ? jsonContent["model_switching"].ToString() : null;
        prompt_type = jsonContent.ContainsKey("prompt_type") ? jsonContent["prompt_type"].ToString() : null;
        recognition_type = jsonContent.ContainsKey("recognition_type") ? jsonContent["recognition_type"].ToString() : null;
        new_book = jsonContent.ContainsKey("new_book") ? jsonContent["new_book"].ToString() : null;
        // The JSON key is exist_model, while the field keeps the exsit_model spelling.
        exsit_model = jsonContent.ContainsKey("exist_model") ? jsonContent["exist_model"].ToString() : null;
        is_full = jsonContent.ContainsKey("is_full") ? jsonContent["is_full"].ToString() : null;
        // The continuous_scan key is stored in isSpecialMode.
        isSpecialMode = jsonContent.ContainsKey("continuous_scan") ? jsonContent["continuous_scan"].ToString() : null;
        progressbar = jsonContent.ContainsKey("progressbar") ? jsonContent["progressbar"].ToString() : null;

        // Only the exact string "1" sets the global flag. Any other value, or a missing key,
        // leaves GameGlobal.isSpecialMode unchanged rather than clearing it.
        if (isSpecialMode != null && isSpecialMode.Equals("1"))
        {
            GameGlobal.isSpecialMode = true;
        }
        // Unlike the other keys, page is read without a ContainsKey check. A missing key throws
        // KeyNotFoundException, and a value that is not an object makes page_dic null.
        var page_dic = jsonContent["page"] as Dictionary<string, object>;
        foreach (string s in page_dic.Keys)
        {
            Page p = new Page();

            // Each entry's key and value are passed to the Page as strings; for example, {"1":
            // "1"} builds one Page from ("1", "1").
            p.initWithData(s, page_dic[s].ToString());
            mark_list.Add(p);

        }
    }
    public Hashtable getMarkHashTable()
    {
        Debug.Log("==getMarkHashTable==");
        if (mark_list == null)
        {
            return new Hashtable();
        }
        Hashtable table = new Hashtable();
        for (int i = 0, max = mark_list.Count; i < max; i++)
        {
            Debug.Log("==mark_list[i].page_index==" + mark_list[i].page_index);
            // Keys are page_index parsed as int and values are mark_id. int.Parse throws on a
            // non-numeric index, and Hashtable.Add throws ArgumentException if two pages share the
            // same index.
            table.Add(int.Parse(mark_list[i].page_index), mark_list[i].mark_id);
        }
        if (table.Count != 0)
        {
            Debug.Log("===========markTable 长度==========" + table.Count);
        }
        return table;
    }
}
