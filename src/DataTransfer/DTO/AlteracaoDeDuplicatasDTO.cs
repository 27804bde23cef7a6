using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  public class AlteracaoDeDuplicatasDTO
  {
    public List<DuplicataDTO> DuplicatasPropostas { get; set; } = new List<DuplicataDTO>();

    public class DuplicataDTO
    {
      // O id da conta a receber da parcela; 0 numa parcela nova.
      public int Id { get; set; }
      public DateTime DataVencimento { get; set; }
      public int NumeroParcela { get; set; }
      public decimal Valor { get; set; }
      public decimal ValorDasRetencoes { get; set; }
    }
  }
}
