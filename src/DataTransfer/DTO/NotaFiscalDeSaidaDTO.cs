/*
 * Groups two data shapes for outgoing NF-e: an event result returned by Sefaz, and agricultural
 * data with an optional transit guide and a list of defensivos; the outer class holds no fields of
 * its own.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  public class NotaFiscalDeSaidaDTO
  {
    // O retorno da Sefaz a um evento da NF-e.
    public class EventoDTO
    {
      public string ChaveDeAcesso { get; set; }
      public string ArquivoXml { get; set; }
      public string CodigoSituacao { get; set; }
      public string NomeEvento { get; set; }
      public string NumeroProtocolo { get; set; }
    }

    public class DadosAgropecuariosNFeDTO
    {
      public string Tipo { get; set; }
      public GuiaDeTransitoDTO GuiaDeTransito { get; set; }
      public List<DefensivoDTO> Defensivos { get; set; }

      public class GuiaDeTransitoDTO
      {
        /// <summary>
        /// This Tipo is an int, while the Tipo on DadosAgropecuariosNFeDTO is a string; they are
        /// separate fields.
        /// </summary>
        public int Tipo { get; set; }
        public string UFDeEmissao { get; set; }
        public string Serie { get; set; }
        public string Numero { get; set; }
      }

      public class DefensivoDTO
      {
        public string NumeroDoReceituario { get; set; }
        public string CpfDoResponsavel { get; set; }
      }
    }
  }
}
