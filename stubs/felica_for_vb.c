/*
 * Stand-in for the FeliCa reader/writer and its native library felica_for_vb, which can't be had
 * here: it exports only the functions that src/Felica.cs calls.
 *
 * The reader and the card come from the environment variable FELICA_CARD. Unset: no reader is
 * attached. Set: a reader is attached, and the file that it names is the card on it, read again
 * at each poll. A missing or empty file is no card; otherwise its first line is hex,
 * "IDm PMm [system code ...]": IDm and PMm 16 hex digits each, then 4 hex digits a system code.
 *
 * Every function returns 1 for success and 0 for failure (P/Invoke's 4-byte BOOL). A failure
 * records the pair that get_last_error_types then gives: a FeliCa code of src/FelicaErrors.cs
 * and a reader/writer code of src/FelicaRWErrors.cs, 0 where that side has none.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FELICA_LIBRARY_NOT_INITIALIZED		1005
#define FELICA_LIBRARY_ALREADY_INITIALIZED	1006
#define FELICA_READER_WRITER_OPEN_AUTO_ERROR	1028
#define FELICA_READER_WRITER_NOT_OPENED		1029
#define FELICA_POLLING_ERROR				1036
#define FELICA_REQUEST_SYSTEM_CODE_ERROR	1061

#define RW_COMMUNICATIONS_PORT_NOT_FOUND	118
#define RW_ILLEGAL_PACKET_RECEIVED			150
#define RW_CARD_NOT_FOUND					157

#define MAX_SYSTEM_CODES	16

static int initialized = 0;
static int reader_open = 0;
static int last_error_type = 0;
static int last_rw_error_type = 0;

/* The card on the reader, as read from the file */
struct card
{
	unsigned char idm[8];
	unsigned char pmm[8];
	int number_of_system_codes;
	unsigned char system_codes[MAX_SYSTEM_CODES * 2];
};

static int fail(int error_type, int rw_error_type)
{
	last_error_type = error_type;
	last_rw_error_type = rw_error_type;
	return 0;
}

/* Library calls need initialize_library; reader calls need an open reader too */
static int check_library(void)
{
	return initialized ? 1 : fail(FELICA_LIBRARY_NOT_INITIALIZED, 0);
}

static int check_reader(void)
{
	if (!check_library())
		return 0;
	return reader_open ? 1 : fail(FELICA_READER_WRITER_NOT_OPENED, 0);
}

/* Reads count bytes of hex digits from *text, past leading blanks */
static int parse_hex(const char **text, unsigned char *bytes, int count)
{
	const char *p = *text;
	int i;
	unsigned int value;

	while (*p == ' ' || *p == '\t')
		p++;
	for (i = 0; i < count; i++)
	{
		if (sscanf(p + i * 2, "%2x", &value) != 1 || strspn(p + i * 2, "0123456789abcdefABCDEF") < 2)
			return 0;
		bytes[i] = (unsigned char)value;
	}
	if (p[count * 2] != '\0' && strchr(" \t", p[count * 2]) == NULL)
		return 0;
	*text = p + count * 2;
	return 1;
}

/* Reads the card on the reader: 1 with the card, 0 (error recorded) without one */
static int read_card(struct card *card, int error_type)
{
	const char *path = getenv("FELICA_CARD");
	char line[512] = "";
	const char *p = line;
	FILE *file = path ? fopen(path, "r") : NULL;

	if (file != NULL)
	{
		if (fgets(line, sizeof(line), file) == NULL)
			line[0] = '\0';
		fclose(file);
	}
	line[strcspn(line, "\r\n")] = '\0';
	if (line[strspn(line, " \t")] == '\0')
		return fail(error_type, RW_CARD_NOT_FOUND);

	if (!parse_hex(&p, card->idm, 8) || !parse_hex(&p, card->pmm, 8))
		return fail(error_type, RW_ILLEGAL_PACKET_RECEIVED);
	card->number_of_system_codes = 0;
	while (p[strspn(p, " \t")] != '\0')
	{
		if (card->number_of_system_codes == MAX_SYSTEM_CODES
			|| !parse_hex(&p, card->system_codes + card->number_of_system_codes * 2, 2))
			return fail(error_type, RW_ILLEGAL_PACKET_RECEIVED);
		card->number_of_system_codes++;
	}
	return 1;
}

int initialize_library(void)
{
	if (initialized)
		return fail(FELICA_LIBRARY_ALREADY_INITIALIZED, 0);
	initialized = 1;
	return 1;
}

int dispose_library(void)
{
	if (!check_library())
		return 0;
	reader_open = 0;
	initialized = 0;
	return 1;
}

int get_version_information(char *version_information)
{
	if (!check_library())
		return 0;
	strcpy(version_information, "stub felica_for_vb 1.0");
	return 1;
}

int get_copyright_information(char *copyright_information)
{
	if (!check_library())
		return 0;
	strcpy(copyright_information, "FeliCa reader stand-in");
	return 1;
}

int open_reader_writer_auto(void)
{
	if (!check_library())
		return 0;
	if (getenv("FELICA_CARD") == NULL)
		return fail(FELICA_READER_WRITER_OPEN_AUTO_ERROR, RW_COMMUNICATIONS_PORT_NOT_FOUND);
	reader_open = 1;
	return 1;
}

int reader_writer_is_open(int *open_flag)
{
	if (!check_library())
		return 0;
	*open_flag = reader_open;
	return 1;
}

int close_reader_writer(void)
{
	if (!check_reader())
		return 0;
	reader_open = 0;
	return 1;
}

int get_last_error_types(int *error_type, int *rw_error_type)
{
	*error_type = last_error_type;
	*rw_error_type = last_rw_error_type;
	return 1;
}

int rw_get_active_plugin_list(char *active_plugin_list)
{
	if (!check_library())
		return 0;
	strcpy(active_plugin_list, "stub reader plugin");
	return 1;
}

int rw_polling(unsigned char *system_code, unsigned char time_slot,
	unsigned char *number_of_cards, unsigned char *card_idm, unsigned char *card_pmm)
{
	struct card card;

	if (!check_reader() || !read_card(&card, FELICA_POLLING_ERROR))
		return 0;
	memcpy(card_idm, card.idm, 8);
	memcpy(card_pmm, card.pmm, 8);
	*number_of_cards = 1;
	return 1;
}

int rw_request_system_code(unsigned char *card_idm, unsigned char *number_of_system_codes,
	unsigned char *system_code_list)
{
	struct card card;

	if (!check_reader() || !read_card(&card, FELICA_REQUEST_SYSTEM_CODE_ERROR))
		return 0;
	if (memcmp(card_idm, card.idm, 8) != 0)
		return fail(FELICA_REQUEST_SYSTEM_CODE_ERROR, RW_CARD_NOT_FOUND);
	memcpy(system_code_list, card.system_codes, card.number_of_system_codes * 2);
	*number_of_system_codes = (unsigned char)card.number_of_system_codes;
	return 1;
}

/* Firmware version as two bytes, minor then major */
int rw_check_firmware_version(unsigned char module_number, unsigned char *module_version)
{
	if (!check_reader())
		return 0;
	module_version[0] = 0;
	module_version[1] = 1;
	return 1;
}
