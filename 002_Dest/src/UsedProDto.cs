/*
 * Pairs a product id with its use count and file addresses.
 */
using System.Collections.Generic;

public class UsedProDto
{
    public string productID { get; set; }
    public int usedNum { get; set; }

    public List<string> fileURLs = new List<string>();

}
