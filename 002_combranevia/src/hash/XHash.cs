/*
 * Returns the MD5 digest of a string's UTF-8 bytes as 32 lowercase hex characters, each byte
 * padded to two digits, so byte 0x0a gives "0a".
 */
using System;
using System.Text;
using System.Security.Cryptography;

using UnityEngine;

namespace com.branevia.hash
{
  public class XHash {
    public static string MD5(string to_crypt) {
      var enc = new UTF8Encoding();
      byte[] data = enc.GetBytes(to_crypt); 
      
      MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
      byte[] md5data = md5.ComputeHash(data);     
      
      string md5_as_hex = ""; 
      
      for(int ix = 0; ix < md5data.Length; ix++) {
        md5_as_hex += Convert.ToString(md5data[ix], 16).PadLeft(2, '0');
      }      

      return md5_as_hex.PadLeft(32, '0');
    }
  }
}
