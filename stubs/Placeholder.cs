namespace REX.Common { }
