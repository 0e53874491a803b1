/*
 * Holds one chain's index, length, column, power-up count and gem number, with methods that clear
 * or fill the fields of whichever Chain is passed in.
 */
using System;

[Serializable]
public class Chain
{
   public int Index;
   public int Length;
   public int Column;
   public int iPowerUpCount;
   public int GemNumber;
   public Chain()
	{
	}
   
   /// <summary>
   /// Changes the chain passed in rather than this instance, setting Column and GemNumber to -1 and
   /// the other fields to 0.
   /// </summary>
   public virtual void Reset ( Chain chain  ) {
      chain.Index = 0;
      chain.Length = 0;
      chain.Column = -1;
      chain.GemNumber = -1;
      chain.iPowerUpCount = 0;
   }
   
   /// <summary>
   /// The powerupcount argument comes before gemnum.
   /// </summary>
   public virtual void SetAll ( Chain chain , int index , int length , int column , int powerupcount , int gemnum  ) {
      chain.Index = index;
      chain.Length = length;
      chain.Column = column;
      chain.GemNumber = gemnum;
      chain.iPowerUpCount = powerupcount;
   }
   
}
