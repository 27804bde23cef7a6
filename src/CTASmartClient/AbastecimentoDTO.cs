/*
 * Mirrors one fueling record of the CTASmartClient exchange as plain text fields and leaves
 * parsing of dates, readings and volume to the caller. Fuel is referenced by its Id, while
 * vehicle, station and driver share CadastroDTO and are referenced by Codigo.
 */
namespace CTASmartClient
{
  // Um abastecimento do CTA Smart: datas "dd/MM/yyyy" e "HH:mm"; números e códigos em texto.
  public class AbastecimentoDTO
  {
    public string Id { get; set; }
    public string Sequencial { get; set; }
    public string DataFim { get; set; }
    public string HoraFim { get; set; }
    public string Horimetro { get; set; }
    public string Odometro { get; set; }
    public string Volume { get; set; }
    public CombustivelDTO Combustivel { get; set; }
    public CadastroDTO Veiculo { get; set; }
    public CadastroDTO Posto { get; set; }
    public CadastroDTO Motorista { get; set; }

    public class CombustivelDTO
    {
      public string Id { get; set; }
    }

    public class CadastroDTO
    {
      public string Codigo { get; set; }
    }
  }
}
