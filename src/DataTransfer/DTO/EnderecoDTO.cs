/*
 * A postal address held as plain text fields with no checks; even the postal code is a string.
 */
namespace DataTransfer.DTO
{
  public class EnderecoDTO
  {
    public string Logradouro { get; set; }
    public string Numero { get; set; }
    public string Complemento { get; set; }
    public string Bairro { get; set; }
    public string Cidade { get; set; }
    public string Estado { get; set; }
    public string Cep { get; set; }
  }
}
